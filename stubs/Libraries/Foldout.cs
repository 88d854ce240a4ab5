// Stand-in for Homebrew's Foldout inspector attribute: groups fields in the editor's inspector,
// which does not exist here, so it only carries its arguments.
using System;

namespace Homebrew
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FoldoutAttribute : Attribute
    {
        public readonly string name;
        public readonly bool foldEverything;
        public FoldoutAttribute(string name, bool foldEverything = false) { this.name = name; this.foldEverything = foldEverything; }
    }
}
