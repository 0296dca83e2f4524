/*
 * Wraps an integer reference to a native object together with its class name. Every Invoke
 * overload funnels into Wrapper.Invoke, and the shared Wrapper.NULLVALUE field fills any data or
 * result slot the caller leaves out. Conversions from int, uint and ObjectReference ask Wrapper to
 * validate the number first and look up the class name; a rejected number yields an empty object.
 * Equality and hashing use Reference alone. Dispose sends "Finalize" to the native side and then
 * resets the object to empty.
 */
using Zendania.A03.ManagedWrapper.Structures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zendania.A03.ManagedWrapper
{
    /// <summary>
    /// represent as the native object from Addon
    /// with function to operate some methods without managed method
    /// </summary>
    public class NativeObject : IDisposable
    {
        /// <summary>
        /// Class name given to any object without a valid reference; SetEmpty assigns it.
        /// </summary>
        internal const string UNAVAILABLE_NATIVECLASS = "<unavailable>";

        /// <summary>
        /// Reference indicator. if the number is 0 or less
        /// mean, the object is invalid.
        /// </summary>
        public int Reference { get; internal set; }

        /// <summary>
        /// The native class from the native object
        /// </summary>
        public string NativeClass { get; internal set; }

        /// <summary>
        /// indicate if object is available
        /// </summary>
        public bool IsAvailable => Reference > 0;
        /// <summary>
        /// Each access builds a new instance, so compare against it with == (which checks
        /// Reference), not by object identity.
        /// </summary>
        public static NativeObject Empty => new NativeObject();

        public NativeObject()
        {
            // Starts with Reference 0, so IsAvailable is false until a conversion assigns a
            // validated reference.
            SetEmpty();
        }

        #region NativeInvoker
        /// <summary>
        /// Call native method without parameter
        /// </summary>
        public void Invoke(string methodName)
        {
            // Chains to the data-only overload, which chains on to Invoke<T1, T2>, with
            // Wrapper.NULLVALUE standing in for the missing data.
            Invoke<object>(methodName, ref Wrapper.NULLVALUE);
        }
        /// <summary>
        /// Invoke method with parameter
        /// </summary>
        public void Invoke<T>(string methodName, ref T data)
        {
            Invoke<T, object>(methodName, ref data, out Wrapper.NULLVALUE);
        }
        /// <summary>
        /// Invoke method and output result
        /// </summary>
        public void Invoke<T>(string methodName, out T result, object overloadIdentifier = null)
        {
            Invoke<object, T>(methodName, ref Wrapper.NULLVALUE, out result);
        }
        /// <summary>
        /// Invoke method with parameter and output result
        /// </summary>
        public void Invoke<T1, T2>(string methodName, ref T1 data, out T2 result)
        {
            // Every single-value overload above ends here.
            Wrapper.Invoke(this, methodName, ref data, out result);
        }
        /// <summary>
        /// Invoke method  with parameters list.
        /// </summary>
        public Parameter[] Invoke(string methodName, params Parameter[] parameters)
        {
            // The array is passed by ref, so Wrapper may replace it; returning the variable hands
            // back whichever array it holds after the call.
            Wrapper.Invoke(this, methodName, ref parameters);
            return parameters;
        }
        /// <summary>
        /// Invoke method  with parameters list and output result.
        /// </summary>
        public Parameter[] Invoke<T>(string methodName, out T result, params Parameter[] parameters)
        {
            Wrapper.Invoke(this, methodName, ref parameters, out result);
            return parameters;
        }
        #endregion



        #region Dispose
        /// <summary>
        /// Dispose also calls this, so a disposed object looks the same as a never-bound one.
        /// </summary>
        public void SetEmpty()
        {
            Reference = 0;
            NativeClass = UNAVAILABLE_NATIVECLASS;
        }
        #endregion


        #region OverridedMethod
        public override string ToString()
        {
            return $"NativeClass: {NativeClass} | ObjectReference: {Reference}";
        }
        #endregion

        #region Conversion
        public static implicit operator NativeObject(int v)
        {
            var classIns = new NativeObject();
            // If validation fails, for example for 0, the instance keeps Reference 0 and the
            // sentinel class name.
            if (Wrapper.IsObjectReferenceValid(v))
            {
                classIns.Reference = v;
                classIns.NativeClass = Wrapper.GetClassName(v);
            }
            return classIns;
        }
        public static implicit operator int(NativeObject v) =>
            v.Reference;

        public static implicit operator NativeObject(uint v)
        {
            var classIns = new NativeObject();
            // Any exception is swallowed. If GetClassName throws after Reference is set, the
            // object keeps that reference but holds the sentinel class name.
            try
            {
                // In an unchecked context, a uint above int.MaxValue wraps negative, e.g.
                // 4294967295 becomes -1.
                if (Wrapper.IsObjectReferenceValid((int)v))
                {
                    classIns.Reference = (int)v;
                    classIns.NativeClass = Wrapper.GetClassName((int)v);
                }
            }
            catch { }
            return classIns;
        }
        /// <summary>
        /// A negative Reference wraps to a large value here, e.g. -1 becomes 4294967295.
        /// </summary>
        public static implicit operator uint(NativeObject v) =>
            (uint)v.Reference;

        public static implicit operator NativeObject(ObjectReference v)
        {
            var classIns = new NativeObject();
            // Validates the explicit int conversion of v but stores v.Value.
            if (Wrapper.IsObjectReferenceValid((int)v))
            {
                classIns.Reference = v.Value;
                classIns.NativeClass = Wrapper.GetClassName(v.Value);
            }
            return classIns;
        }
        public static implicit operator ObjectReference(NativeObject v) =>
            (ObjectReference)v.Reference;

        #endregion
        #region Comparer
        /// <summary>
        /// Requires the same runtime type, so a subclass and a base instance are unequal here even
        /// though == compares only Reference.
        /// </summary>
        public override bool Equals(object obj) =>
            !(obj == null || GetType() != obj.GetType()) && Reference == (obj as NativeObject).Reference;

        public static bool operator ==(NativeObject a, NativeObject b)
        {
            // Covers two nulls and the same instance before the null checks.
            if (ReferenceEquals(a, b))
                return true;
            if (a is null || b is null)
                return false;
            else
                return a.Reference == b.Reference;
        }

        public static bool operator !=(NativeObject a, NativeObject b) =>
            !(a == b);

        /// <summary>
        /// Hashes Reference, matching the Reference-only comparison in Equals.
        /// </summary>
        public override int GetHashCode() =>
            Reference.GetHashCode();
        #endregion
        public void Dispose()
        {
            // Finalize is sent only while Reference > 0; SetEmpty then zeroes it, so a second
            // Dispose sends nothing.
            if (IsAvailable)
                Invoke("Finalize");
            SetEmpty();
        }
    }
}
