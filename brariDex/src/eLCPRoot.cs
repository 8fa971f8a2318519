/*
 * Gives user-defined types a common binary layout: every value writes a header of class_id,
 * is_null and Version, and derived types append their own fields after it. Duplicate copies a
 * value by writing it to a memory stream and reading it back into a new instance of the same
 * runtime type. ToXml takes a serialized byte array, reads the class_id at its start and uses it
 * to pick the type that reads the rest. The BinWrite and BinRead pairs map null to a reserved
 * value so nullable fields survive the round trip, and UdtBinder restricts which types the binary
 * formatter may create.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace brariDex
{
    /// <summary>
    /// Base of every user-defined type. Write and Read carry a header of class_id, is_null and
    /// Version before the payload, so a value written by one type stops the Read of another.
    /// </summary>
    [Serializable]
    public abstract class eLCPRoot
    {
        /// <summary>
        /// The numbers stored as class_id in each header. ToXml takes the first type whose class_id
        /// matches, so two types that share a number cannot both be told apart there.
        /// </summary>
        public static class classID
        {
            public const int Trace = 2;
            public const int Slz = 10;
            public const int Ems = 20;
            public const int Emt = 40;
            public const int Mjt = 50;
            public const int MjtEmt = 51;
            public const int CPCis = 60;
            public const int CPRow = 61;
            public const int CP = 62;
            public const int CPOwn = 63;
            public const int Osb = 64;
            public const int FTExp = 71;
            public const int UTAP = 72;
            public const int BErr = 80;
            public const int BErrList = 81;
            public const int Doc = 24000;
            public const int FT = 25000;
            public const int UT = 25100;
            public const int R04 = 31110;
            public const int F04 = 31210;
            public const int R05 = 32110;
            public const int F16 = 32220;
            public const int A05 = 32310;
            public const int F11 = 33310;
            public const int A10 = 33410;
            public const int R10 = 34110;
            public const int R11 = 34120;
            public const int R25 = 34250;
            public const int R44 = 34440;
            public const int R99 = 34990;
            public const int F24 = 34240;
            public const int B33 = 41200;
            public const int O33 = 41210;
            public const int B34 = 41400;
            public const int B55 = 41550;
            public const int B56 = 41560;
            public const int B03 = 42100;
            public const int C02 = 33220;
            public const int Usr = 52000;
        }

        public enum versions { version_1 = 1, version_2 = 2 }

        public int class_id;
        public bool is_null = true;
        public int Version = 1;

        protected eLCPRoot(int class_id) { this.class_id = class_id; }

        /// <summary>
        /// The header goes out as class_id, is_null, Version, and Read takes it back in the same
        /// order. An override that adds fields must call the base first, because ToXml reads
        /// class_id from the first four bytes.
        /// </summary>
        public virtual void Write(BinaryWriter w)
        {
            w.Write(class_id);
            w.Write(is_null);
            w.Write(Version);
        }
        public virtual void Read(BinaryReader r)
        {
            class_id = r.ReadInt32();
            is_null = r.ReadBoolean();
            Version = r.ReadInt32();
        }
        protected abstract void SaveToBinary(BinaryWriter w);
        protected abstract void LoadFromBinary(BinaryReader r);

        protected void CopyTo(eLCPRoot to)
        {
            to.class_id = class_id;
            to.is_null = is_null;
            to.Version = Version;
        }
        /// <summary>A copy made by writing this value and reading it into a new instance.</summary>
        public virtual eLCPRoot Duplicate()
        {
            // Activator needs a public parameterless constructor, and a type without one makes
            // Duplicate throw.
            eLCPRoot d = (eLCPRoot)Activator.CreateInstance(GetType());
            using (MemoryStream ms = new MemoryStream())
            {
                Write(new BinaryWriter(ms));
                // Rewinding is needed, otherwise Read would start at the end of what was just
                // written.
                ms.Position = 0;
                d.Read(new BinaryReader(ms));
            }
            return d;
        }
        public virtual Slz GetSlz() { return Slz.Null; }

        #region null-aware values: a null is written as a value that reads back as null (a string as ␀)
        /// <summary>
        /// Each null maps to its type's MinValue, so a real MinValue also reads back as null:
        /// writing int.MinValue and reading it gives null.
        /// </summary>
        public static short BinWrite(short? v) { return v ?? short.MinValue; }
        public static int BinWrite(int? v) { return v ?? int.MinValue; }
        public static long BinWrite(long? v) { return v ?? long.MinValue; }
        public static decimal BinWrite(decimal? v) { return v ?? decimal.MinValue; }
        public static DateTime BinWrite(DateTime? v) { return v ?? DateTime.MinValue; }
        /// <summary>
        /// A null string is written as the single character U+2400, so a real string equal to that
        /// character also reads back as null.
        /// </summary>
        public static string BinWrite(string v) { return v ?? "\u2400"; }
        /// <summary>
        /// A Guid is written as 32 hex digits without hyphens (format "N") and null as an empty
        /// string, which BinReadGUID turns back into null.
        /// </summary>
        public static string BinWrite(Guid? v) { return v.HasValue ? v.Value.ToString("N") : ""; }

        public static short? BinRead(short v) { return v == short.MinValue ? (short?)null : v; }
        public static int? BinRead(int v) { return v == int.MinValue ? (int?)null : v; }
        public static long? BinRead(long v) { return v == long.MinValue ? (long?)null : v; }
        public static decimal? BinRead(decimal v) { return v == decimal.MinValue ? (decimal?)null : v; }
        public static DateTime? BinRead(DateTime v) { return v == DateTime.MinValue ? (DateTime?)null : v; }
        public static string BinRead(string v) { return v == "\u2400" ? null : v; }
        /// <summary>
        /// Any non-empty text must be exactly in "N" format, otherwise ParseExact throws a
        /// FormatException.
        /// </summary>
        public static Guid? BinReadGUID(string v) { return v.Length == 0 ? (Guid?)null : Guid.ParseExact(v, "N"); }
        #endregion

        /// <summary>XML text of a serialized value; its header's class_id names the type.</summary>
        public static string ToXml(byte[] bin)
        {
            // class_id is the first Int32 of the header, so the array must hold at least four
            // bytes.
            int id = BitConverter.ToInt32(bin, 0);
            // Creates one instance of every concrete derived type that has a parameterless
            // constructor, only to read the class_id its constructor sets, and keeps the first one
            // that matches.
            eLCPRoot v = typeof(eLCPRoot).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(eLCPRoot)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (eLCPRoot)Activator.CreateInstance(t))
                .FirstOrDefault(o => o.class_id == id);
            // For an unknown id the result is an element that carries only the class_id.
            if (v == null) return new XElement("eLCPRoot", new XAttribute("class_id", id)).ToString();
            using (MemoryStream ms = new MemoryStream(bin)) v.Read(new BinaryReader(ms));
            // The element content is the value's ToString, read from the whole byte array.
            return new XElement(v.GetType().Name, new XAttribute("class_id", id), new XAttribute("version", v.Version),
                new XAttribute("is_null", v.is_null), v.ToString()).ToString();
        }
    }

    /// <summary>
    /// Lets the binary formatter create only the types that Write stores: this assembly's classes,
    /// primitives, string, decimal, DateTime and Guid, and arrays, List&lt;&gt; and Nullable&lt;&gt; of
    /// them. Any other type throws SerializationException before it is created.
    /// </summary>
    internal sealed class UdtBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // With throwOnError false, an unresolvable name gives null, so unknown types and
            // disallowed types end in the same SerializationException.
            Type t = Type.GetType(typeName + ", " + assemblyName, false);
            if (t == null || !Allowed(t))
                throw new SerializationException("Unexpected type: " + typeName);
            return t;
        }

        static bool Allowed(Type t)
        {
            // Array types are judged by their innermost element type, so int[][] is judged as int.
            while (t.IsArray)
                t = t.GetElementType();
            // Only List<> and Nullable<> are allowed as generics, and each type argument is
            // checked in turn: List<int?> passes, Dictionary<,> fails.
            if (t.IsGenericType)
                return (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Nullable<>))
                    && t.GetGenericArguments().All(Allowed);
            return t.Assembly == typeof(UdtBinder).Assembly || t.IsPrimitive || t == typeof(string)
                || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(Guid);
        }
    }
}
