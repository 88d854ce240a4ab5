// Stand-in for Homebrew's Foldout inspector attribute: groups fields in the editor's inspector,
// which does not exist here, so it does nothing.
using System;

namespace Homebrew
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FoldoutAttribute : Attribute
    {
        public FoldoutAttribute(string name, bool foldEverything = false) { }
    }
}
