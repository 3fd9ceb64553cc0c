// Stand-in for the host's profile catalogue library (DSCPROFILESACCESSCOMLib): a profile looked up by
// its type and size in the stand-in's catalogue (stubs/data/profiles.tsv, see
// AstSTEELAUTOMATIONLib.ProfileCatalogue). ProfType is the library's coclass interface, so that
// "new ProfType()" makes a ProfTypeClass, as COM interop does.
using System;
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;

namespace DSCPROFILESACCESSCOMLib
{
    [ComImport, Guid("5B0F8D46-7C1E-4C0B-9E53-3A8E2B1D6F10"), CoClass(typeof(ProfTypeClass))]
    public partial interface ProfType
    {
        /// <summary>Makes this the profile of a catalogue type and size (section name).</summary>
        void createProfType(string type, string size);
        double getGeometricalData(eProfCommonData data);
        double getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData data);
        IProfTypeDSTVValues getDSTVValues();
    }

    [Guid("3E53EA3B-BA1F-4619-8948-D531F759105B")]
    public partial class ProfTypeClass : ProfType
    {
        ProfTypeData m_profile;

        ProfTypeData Profile
        {
            get
            {
                if (m_profile == null) {
                    throw new InvalidOperationException("createProfType was not called");
                }
                return m_profile;
            }
        }

        public void createProfType(string type, string size)
        {
            m_profile = ProfileCatalogue.Find(type, size);
        }

        public double getGeometricalData(eProfCommonData data)
        {
            return Profile.getGeometricalData((AstSTEELAUTOMATIONLib.eProfCommonData)(int)data);
        }

        public double getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData data)
        {
            return Profile.getGeometricalData(data);
        }

        public IProfTypeDSTVValues getDSTVValues()
        {
            return Profile.getDSTVValues();
        }
    }
}
