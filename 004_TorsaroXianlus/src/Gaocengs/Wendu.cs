/*
 * Six internal static classes named Wendu, one per namespace, each holding an empty xulie that
 * takes a Writer and an empty fanxulie that takes a Reader; since neither touches the stream, the
 * position after either call equals the one before.
 */
using Lys.Xuliehuas;

// The temperature blocks Gaocengziliao writes before its own fields. Nothing gives them content
// yet, so each writes and reads nothing.
namespace Torsaro.Xianlus.Wendus
{
	internal static class Wendu
	{
		/// <summary>
		/// Any bytes added here must be read back by fanxulie in the same order and types, because
		/// the fields after this block are read straight on from its end.
		/// </summary>
		internal static void xulie(Writer w) { }
		internal static void fanxulie(Reader r) { }
	}
}

namespace Torsaro.Xianlus.Ditus.Wendus
{
	internal static class Wendu
	{
		internal static void xulie(Writer w) { }
		internal static void fanxulie(Reader r) { }
	}
}

namespace Torsaro.Xianlus.Shuiwens.Wendus
{
	internal static class Wendu
	{
		internal static void xulie(Writer w) { }
		internal static void fanxulie(Reader r) { }
	}
}

namespace Torsaro.Xianlus.Diguangs.Wendus
{
	internal static class Wendu
	{
		internal static void xulie(Writer w) { }
		internal static void fanxulie(Reader r) { }
	}
}

namespace Torsaro.Xianlus.Houlus.Wendus
{
	internal static class Wendu
	{
		internal static void xulie(Writer w) { }
		internal static void fanxulie(Reader r) { }
	}
}

namespace Torsaro.Xianlus.Quxians.Wendus
{
	internal static class Wendu
	{
		internal static void xulie(Writer w) { }
		internal static void fanxulie(Reader r) { }
	}
}
