/*
 * Resolves prompt keys to display text through a single shared instance. The indexer asks
 * PromptsBase first, then this assembly's embedded resources, and if both return null yields the
 * key followed by " not found", so a lookup never returns null.
 */
using System.Resources;
using System.Reflection;
using JointDesignUtils;

namespace NAJointDesign
{
    class Prompts:PromptsBase
    {
        /// <summary>
        /// Reads string resources embedded in the executing assembly under this base name.
        /// </summary>
        static ResourceManager m_RM = new ResourceManager("NAJointDesign.Properties.Resources", Assembly.GetExecutingAssembly());
        //Give default instance, just in case.
        static Prompts m_instance = new Prompts();

        Prompts()
        {
        }

        static string LoadString(string ResourceKey)
        {
            string str = PromptsBase.LoadString(ResourceKey, false);
            if (str == null)
            {
                str = m_RM.GetString(ResourceKey);
                if (str == null)
                    str = ResourceKey + " not found";
            }
            return str;
        }

        public static Prompts Instance
        {
            get
            {
                return m_instance;
            }
        }

        public string this[string index]                // Define the indexer, a property that can accept a parameter.
        {
            get { return LoadString(index); }
        }
    }
}
