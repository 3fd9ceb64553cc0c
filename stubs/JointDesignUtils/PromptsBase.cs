// Stand-in for the support library JointDesignUtils: the texts the library itself serves (PromptsBase),
// read from stubs/data/prompts_base.tsv; the modules' own texts come from their resources.
using System.Collections.Generic;
using System.IO;
using NAHostStubs;

namespace JointDesignUtils
{
    public class PromptsBase
    {
        static Dictionary<string, string> s_texts;

        protected PromptsBase()
        {
        }

        /// <summary>
        /// The library's text of a key; for a key it does not hold, null, or "&lt;key&gt; not found" when
        /// bMarkMissing is set.
        /// </summary>
        public static string LoadString(string key, bool bMarkMissing)
        {
            if (key != null && Texts().TryGetValue(key, out string text)) {
                return text;
            }
            return bMarkMissing ? key + " not found" : null;
        }

        /// <summary>The library's text of a key, "&lt;key&gt; not found" when it holds none.</summary>
        internal static string Text(string key)
        {
            return LoadString(key, true);
        }

        static Dictionary<string, string> Texts()
        {
            if (s_texts == null) {
                Dictionary<string, string> texts = new Dictionary<string, string>();
                foreach (string line in File.ReadAllLines(StubData.PathOf("prompts_base.tsv"))) {
                    if (line.StartsWith("#")) {
                        continue;
                    }
                    int tab = line.IndexOf('\t');
                    if (tab > 0) {
                        texts[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                }
                s_texts = texts;
            }
            return s_texts;
        }
    }
}
