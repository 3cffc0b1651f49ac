// Stand-in for the Boo runtime helpers that the ported scripts call (Boo.Lang is not served by NuGet):
// string concatenation, coercion, equality and truth of boxed values, numeric operators on boxed numbers,
// and property access by name.
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExtensionAttribute : Attribute { }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, object rhs)
        {
            return lhs + Convert.ToString(rhs, CultureInfo.InvariantCulture);
        }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
        }

        static bool IsNumber(object o)
        {
            return o is Enum || (o is IConvertible && !(o is string) && !(o is bool) && !(o is char) && !(o is DateTime));
        }

        static bool IsInteger(object o)
        {
            return o is Enum || o is int || o is long || o is short || o is byte || o is sbyte || o is uint || o is ushort || o is ulong;
        }

        // Numbers and enums compare by value; engine objects as the engine compares them.
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
            if (lhs is UnityEngine.Object || rhs is UnityEngine.Object) return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
            return Equals(lhs, rhs);
        }

        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool) return (bool)value;
            var o = value as UnityEngine.Object;
            if (!ReferenceEquals(o, null)) return o;
            if (IsNumber(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
            return true;
        }

        public static float UnboxSingle(object value)
        {
            return Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (IsInteger(lhs) && IsInteger(rhs))
            {
                long a = Convert.ToInt64(lhs), b = Convert.ToInt64(rhs);
                switch (operatorName)
                {
                    case "op_Addition": return (int)(a + b);
                    case "op_Multiply": return (int)(a * b);
                    case "op_BitwiseAnd": return (int)(a & b);
                }
            }
            else if (IsNumber(lhs) && IsNumber(rhs))
            {
                double a = Convert.ToDouble(lhs), b = Convert.ToDouble(rhs);
                switch (operatorName)
                {
                    case "op_Addition": return (float)(a + b);
                    case "op_Multiply": return (float)(a * b);
                }
            }
            throw new MissingMethodException(operatorName);
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public;

        public static object GetProperty(object target, string name)
        {
            var type = target.GetType();
            var p = type.GetProperty(name, Members);
            if (p != null) return p.GetValue(target, null);
            var f = type.GetField(name, Members);
            if (f != null) return f.GetValue(target);
            throw new MissingMemberException(type.Name, name);
        }

        // A boxed struct is changed in its box; the value is converted to the member's type.
        public static object SetProperty(object target, string name, object value)
        {
            var type = target.GetType();
            var p = type.GetProperty(name, Members);
            if (p != null) p.SetValue(target, Coerce(value, p.PropertyType), null);
            else
            {
                var f = type.GetField(name, Members);
                if (f == null) throw new MissingMemberException(type.Name, name);
                f.SetValue(target, Coerce(value, f.FieldType));
            }
            return value;
        }
    }
}
