// Stand-in for the obfuscator's ObfuscatorAttributes: [Skip] marks a class the obfuscator leaves
// unrenamed. Nothing here obfuscates, so the attribute only marks.
using System;

namespace ObfuscatorAttributes
{
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public sealed class SkipAttribute : Attribute
	{
	}
}
