// Stand-in for the UnityScript runtime helpers that the ported scripts call: member access and calls by name,
// enumeration, and writing changed boxed structs back into their owners.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static object GetProperty(object target, string name)
        {
            return RuntimeServices.GetProperty(target, name);
        }

        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).First(m =>
                m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args.Length
                && m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok));
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static IEnumerator GetEnumerator(object obj)
        {
            return obj as IEnumerator ?? ((IEnumerable)obj).GetEnumerator();
        }

        public abstract class ValueTypeChange
        {
            public abstract bool Propagate();
        }

        // Writes a boxed struct back into the member of its owner; nothing to do for a reference.
        public class MemberValueTypeChange : ValueTypeChange
        {
            readonly object target, value;
            readonly string member;

            public MemberValueTypeChange(object target, string member, object value)
            {
                this.target = target;
                this.member = member;
                this.value = value;
            }

            public override bool Propagate()
            {
                if (value == null || !value.GetType().IsValueType) return false;
                RuntimeServices.SetProperty(target, member, value);
                return true;
            }
        }

        public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
        {
            foreach (var change in changes)
            {
                if (!change.Propagate()) break;
            }
        }
    }
}
