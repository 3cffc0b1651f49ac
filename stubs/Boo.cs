// Stand-in for the Boo runtime's attribute that marks the ported scripts' extension methods (Boo.Lang is not
// served by NuGet).
using System;

namespace Boo.Lang
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExtensionAttribute : Attribute { }
}
