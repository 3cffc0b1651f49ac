namespace CompilerGenerated
{
    /// <summary>
    /// The parameterless callable type that CompilerGeneratedExtensions extends.
    /// </summary>
    public delegate void Callable();
}
