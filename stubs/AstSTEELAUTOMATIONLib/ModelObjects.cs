// Stand-in for the CAD host's model objects as its automation library (AstSTEELAUTOMATIONLib) shows
// them to a design module: the arrays of input and created objects, roles, parts with a material,
// welds, beam features (shortenings) and plates. Plain data holders that the host example fills.
using System;
using System.Collections;
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>An array of model objects. Items come back late-bound, as the host's arrays hand them out.</summary>
    public partial interface IAstObjectsArr : IEnumerable
    {
        int Count { get; }
        dynamic this[int index] { get; }
        dynamic this[object index] { get; }
    }

    /// <summary>The role an object plays in a joint (e.g. "LugPlate#1", "Weld#11").</summary>
    public partial interface IRole
    {
        string Name { get; }
    }

    public partial interface Role : IRole
    {
    }

    public partial class RoleClass : Role
    {
        public RoleClass(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    /// <summary>A part with a material.</summary>
    public partial interface IEqualPartObject
    {
        string Material { get; }
    }

    public partial interface EqualPartObject : IEqualPartObject
    {
    }

    /// <summary>
    /// What every stand-in model object holds: its kind (the host's class number, compared by
    /// IsKindOf: 200 beam, 300 plate), its role in the joint and its material.
    /// </summary>
    public abstract partial class AstObjectClass : EqualPartObject
    {
        protected AstObjectClass(int classType)
        {
            ClassType = classType;
        }

        /// <summary>The host's class number of the object.</summary>
        public int ClassType { get; }

        public string Material { get; set; } = "";

        public IRole RoleObject { get; set; } = new RoleClass("");

        public bool IsKindOf(eClassType classType)
        {
            return (int)classType == ClassType;
        }
    }

    /// <summary>
    /// A support part that is neither a beam nor a plate (the concrete a base plate stands on): only
    /// its role and material are read. It is of no beam or plate class (class number 0).
    /// </summary>
    public partial class ConcreteObjectClass : AstObjectClass
    {
        public ConcreteObjectClass() : base(0)
        {
        }
    }

    /// <summary>The objects of a joint, in order.</summary>
    public partial class AstObjectsArrClass : IAstObjectsArr
    {
        public readonly List<object> Items = new List<object>();

        public int Count => Items.Count;

        public dynamic this[int index] => Items[index];

        public dynamic this[object index] => Items[Convert.ToInt32(index)];

        public void Add(object item)
        {
            Items.Add(item);
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    /// <summary>A weld.</summary>
    public partial interface IWeld
    {
        /// <summary>-1 when the weld is on one side only, else the kind of its combined (two-sided) welding.</summary>
        int IsCombiWelding();
    }

    public partial interface Weld : IWeld
    {
    }

    public partial class WeldClass : AstObjectClass, Weld
    {
        public WeldClass() : base(WeldClassType)
        {
        }

        /// <summary>The host's class number of a weld.</summary>
        public const int WeldClassType = 400;

        /// <summary>-1 for a weld on one side, else the kind of its combined welding.</summary>
        public int CombiWelding { get; set; } = -1;

        public int IsCombiWelding()
        {
            return CombiWelding;
        }
    }

    /// <summary>
    /// The type of a beam feature as the host returns it. Callers compare it with the feature-type
    /// enums of several libraries and with the raw number, so it compares equal to any of them that
    /// carries the same number.
    /// </summary>
    public partial struct AstFeatureTypeValue
    {
        public AstFeatureTypeValue(int value)
        {
            Value = value;
        }

        public int Value { get; }

        public static explicit operator int(AstFeatureTypeValue type) => type.Value;

        public static bool operator ==(AstFeatureTypeValue a, int b) => a.Value == b;
        public static bool operator !=(AstFeatureTypeValue a, int b) => a.Value != b;
        public static bool operator ==(AstFeatureTypeValue a, IAstFeatureType b) => a.Value == (int)b;
        public static bool operator !=(AstFeatureTypeValue a, IAstFeatureType b) => a.Value != (int)b;
        public static bool operator ==(AstFeatureTypeValue a, eAstObjectType b) => a.Value == (int)b;
        public static bool operator !=(AstFeatureTypeValue a, eAstObjectType b) => a.Value != (int)b;
        public static bool operator ==(AstFeatureTypeValue a, eFeatureType b) => a.Value == (int)b;
        public static bool operator !=(AstFeatureTypeValue a, eFeatureType b) => a.Value != (int)b;
        public static bool operator ==(AstFeatureTypeValue a, eAstType b) => a.Value == (int)b;
        public static bool operator !=(AstFeatureTypeValue a, eAstType b) => a.Value != (int)b;

        public override bool Equals(object obj)
        {
            return obj is AstFeatureTypeValue other && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    /// <summary>A feature (cut, shortening, ...) applied to a beam.</summary>
    public partial interface IAstFeature
    {
        AstFeatureTypeValue Type { get; }
    }

    /// <summary>A shortening of a beam at one end: the end, the normal of the cut face and its CS.</summary>
    public partial interface IBeamShortening : IAstFeature
    {
        eBeamEnd BeamEnd { get; }
        IVector3d Normal { get; }
        ICS3d cs { get; }
    }

    public partial class BeamShorteningClass : IBeamShortening
    {
        /// <summary>The host's feature number of a beam shortening.</summary>
        public const int BeamShorteningType = 206;

        public AstFeatureTypeValue Type => new AstFeatureTypeValue(BeamShorteningType);

        public eBeamEnd BeamEnd { get; set; }

        /// <summary>Length cut off the beam's system line at that end, in mm.</summary>
        public double Length { get; set; }

        public IVector3d Normal { get; set; }

        public ICS3d cs { get; set; }
    }
}
