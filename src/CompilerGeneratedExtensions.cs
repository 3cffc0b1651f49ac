/// <summary>
/// Extension overloads let a Callable begin an asynchronous invocation with fewer arguments,
/// passing null for the omitted callback and state.
/// </summary>
internal static class CompilerGeneratedExtensions
{
    [Boo.Lang.ExtensionAttribute]
    public static System.IAsyncResult BeginInvoke(this CompilerGenerated.Callable self, System.AsyncCallback callback)
    {
        return self.BeginInvoke(callback, null);
    }
    
    [Boo.Lang.ExtensionAttribute]
    public static System.IAsyncResult BeginInvoke(this CompilerGenerated.Callable self)
    {
        return self.BeginInvoke(null, null);
    }
}
