// Stand-in for Thread.SetProcessorAffinity, an Xbox 360 .NET Compact Framework method that pins a
// thread to hardware threads. Desktop .NET has no such method; here it does nothing.
namespace System.Threading
{
	public static class ThreadExtensions
	{
		public static void SetProcessorAffinity(this Thread thread, params int[] processorAffinity)
		{
		}
	}
}
