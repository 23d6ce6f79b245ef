/*
 * Provides assertion helpers whose calls exist only in builds that define ASSERTS_ENABLED. Because
 * the methods are marked Conditional, a call is removed at compile time in other builds, and its
 * argument expressions are not evaluated either. Each failed check logs an error and then goes
 * through FailAssert. The ContractAnnotation attributes tell JetBrains tools which argument value
 * halts execution.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Seltalio.Common.Diagnostics
{
	/// <summary>
	/// C# assert API that logs an error, pauses the editor and throws when an assertion fails.
	/// </summary>
	public static class Assert
	{
		public class AssertFailedException : Exception
		{
			public AssertFailedException() : base() { }
		}

		/// <summary>
		/// Pauses the editor through Debug.Break and then throws, so code after a failed assert
		/// never runs in that call.
		/// </summary>
		private static void FailAssert()
		{
			Debug.Break();
			throw new AssertFailedException();
		}

		/// <summary>
		/// The Unity object passed as context is attached to the logged error, which lets the
		/// console point to it.
		/// </summary>
		[System.Diagnostics.Conditional("ASSERTS_ENABLED")]
		[ContractAnnotation("halt <= obj: null")]
		public static void IsNotNull(object obj, string paramName, UnityEngine.Object context)
		{
			if (obj == null)
			{
				Debug.LogError("Assert failed: " + paramName + " is null!", context);
				FailAssert();
			}
		}

		[System.Diagnostics.Conditional("ASSERTS_ENABLED")]
		[ContractAnnotation("halt <= obj: null")]
		public static void IsNotNull(object obj, string paramName)
		{
			if (obj == null)
			{
				Debug.LogError("Assert failed: " + paramName + " is null!");
				FailAssert();
			}
		}

		
		[System.Diagnostics.Conditional("ASSERTS_ENABLED")]
		[ContractAnnotation("halt <= condition: false")]
		public static void IsTrue(bool condition, string message, UnityEngine.Object context)
		{
			if (!condition)
			{
				Debug.LogError("Assert failed: " + message, context);
				FailAssert();
			}
		}

		/// <summary>
		/// Attribute order makes no difference. Like the others, this method is removed from builds
		/// without ASSERTS_ENABLED.
		/// </summary>
		[ContractAnnotation("halt <= condition: true")]
		[System.Diagnostics.Conditional("ASSERTS_ENABLED")]
		public static void IsFalse(bool condition, string message, UnityEngine.Object context)
		{
			if (condition)
			{
				Debug.LogError("Assert failed: " + message, context);
				FailAssert();
			}
		}

		[System.Diagnostics.Conditional("ASSERTS_ENABLED")]
		[ContractAnnotation("halt <= condition: false")]
		public static void IsTrue(bool condition)
		{
			if (!condition)
			{
				Debug.LogError("Assert failed!");
				FailAssert();
			}
		}

		[System.Diagnostics.Conditional("ASSERTS_ENABLED")]
		[ContractAnnotation("halt <= condition: true")]
		public static void IsFalse(bool condition)
		{
			if (condition)
			{
				Debug.LogError("Assert failed!");
				FailAssert();
			}
		}

		[System.Diagnostics.Conditional("ASSERTS_ENABLED")]
		[ContractAnnotation("halt <= condition: false")]
		public static void IsTrue(bool condition, string message)
		{
			if (!condition)
			{
				Debug.LogError("Assert failed: " + message);
				FailAssert();
			}
		}

		[System.Diagnostics.Conditional("ASSERTS_ENABLED")]
		[ContractAnnotation("halt <= condition: true")]
		public static void IsFalse(bool condition, string message)
		{
			if (condition)
			{
				Debug.LogError("Assert failed: " + message);
				FailAssert();
			}
		}

		/// <summary>
		/// Compares values with object.Equals. Two boxed equal numbers or two separately built equal
		/// strings pass here.
		/// </summary>
		[System.Diagnostics.Conditional("ASSERTS_ENABLED")]
		public static void AreEqual(object a, object b)
		{
			if (!object.Equals(a, b))
			{
				// Argument b is reported as the expected value and a as the actual one, so callers
				// should pass the actual value first.
				Debug.LogError("Assert failed: Expected value of " + b + " but was " + a);
				FailAssert();
			}
		}

		/// <summary>
		/// Two int arguments bind to this overload rather than the object one, so the values are
		/// compared directly without boxing.
		/// </summary>
		[System.Diagnostics.Conditional("ASSERTS_ENABLED")]
		public static void AreEqual(int a, int b)
		{
			if (a != b)
			{
				Debug.LogError("Assert failed: Expected value of " + b + " but was " + a);
				FailAssert();
			}
		}

	}
}
