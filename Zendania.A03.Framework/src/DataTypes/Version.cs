/*
 * Packs a three-part version into one int as Major × 100000 + Minor × 1000 + Patch, and does all
 * comparing, hashing and arithmetic on that packed number. The parts stay apart only while Minor
 * is below 100 and Patch below 1000; Equals compares the three parts instead. ToString writes
 * major and minor with two digits and patch with three.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zendania.A03.Framework.DataTypes
{
    public struct Version : IComparable<Version>
    {
        private int major;
        private int minor;
        private int patch;

        public Version(int version)
          : this()
        {
            // Unpacks in order, each line using the fields set just before it: 1203045 gives Major
            // 12, Minor 1203 − 1200 = 3 and Patch 1203045 − 1200000 − 3000 = 45.
            this.Major = version / 100000;
            this.Minor = version / 1000 - this.major * 100;
            this.Patch = version - this.major * 100000 - this.minor * 1000;
        }

        public Version(string version)
          : this()
        {
            // "12.3" gets Patch 0; any part count other than two or three throws
            // ArgumentException, and a non-numeric part makes Convert.ToInt32 throw
            // FormatException.
            string[] parts = version.Split(new char[1] { '.' });
            if (parts.Length == 2)
            {
                this.Major = Convert.ToInt32(parts[0]);
                this.Minor = Convert.ToInt32(parts[1]);
                this.Patch = 0;
            }
            else
            {
                if (parts.Length != 3)
                    throw new ArgumentException("Der Wert stellt keine gültige Zendania-Version dar: " + version);
                this.Major = Convert.ToInt32(parts[0]);
                this.Minor = Convert.ToInt32(parts[1]);
                this.Patch = Convert.ToInt32(parts[2]);
            }
        }

        public int Major
        {
            get
            {
                return this.major;
            }
            set
            {
                this.major = value;
            }
        }

        public int Minor
        {
            get
            {
                return this.minor;
            }
            set
            {
                this.minor = value;
            }
        }

        public int Patch
        {
            get
            {
                return this.patch;
            }
            set
            {
                this.patch = value;
            }
        }

        public static Version operator +(Version v1, int value)
        {
            // The arithmetic works on the packed number, so carries cross parts: 1.99.999 plus 1
            // becomes 2.00.000.
            return new Version(v1.ToInt() + value);
        }

        /// <summary>
        /// ++ and -- step the packed value by one, i.e. the patch number.
        /// </summary>
        public static Version operator ++(Version v1)
        {
            return new Version(v1.ToInt() + 1);
        }

        public static Version operator -(Version v1, int value)
        {
            return new Version(v1.ToInt() - value);
        }

        public static Version operator --(Version v1)
        {
            return new Version(v1.ToInt() - 1);
        }

        public static bool operator ==(Version v1, Version v2)
        {
            return v1.ToInt() == v2.ToInt();
        }

        public static bool operator !=(Version v1, Version v2)
        {
            return v1.ToInt() != v2.ToInt();
        }

        public static bool operator <=(Version v1, Version v2)
        {
            return v1.ToInt() <= v2.ToInt();
        }

        public static bool operator >=(Version v1, Version v2)
        {
            return v1.ToInt() >= v2.ToInt();
        }

        public static bool operator <(Version v1, Version v2)
        {
            return v1.ToInt() < v2.ToInt();
        }

        public static bool operator >(Version v1, Version v2)
        {
            return v1.ToInt() > v2.ToInt();
        }

        public override string ToString()
        {
            // 12.3.45 prints as "12.03.045"; a major or minor above 9 and a patch above 99 print
            // without padding.
            return (this.Major <= 9 ? "0" + this.Major.ToString() : this.Major.ToString()) + "." + (this.Minor <= 9 ? "0" + this.Minor.ToString() : this.Minor.ToString()) + "." + (this.Patch <= 9 ? "00" + this.Patch.ToString() : (this.Patch <= 99 ? "0" + this.Patch.ToString() : this.Patch.ToString()));
        }

        public override int GetHashCode()
        {
            return this.ToInt().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // The cast unboxes without a type check, so an object that is not a Version throws
            // here.
            Version version = (Version)obj;
            return this.Major == version.Major && this.Minor == version.Minor && this.Patch == version.Patch;
        }

        public int ToInt()
        {
            return this.Major * 100000 + this.Minor * 1000 + this.Patch;
        }

        public int CompareTo(Version other)
        {
            return this.ToInt().CompareTo(other.ToInt());
        }
    }
}
