using System;
using Helper;

public class MelronoDiskFullException : MelronoCriticalException
{
    public MelronoDiskFullException(string path)
        : base(string.IsNullOrEmpty(path) ? "Disk full" : ("Disk full writing to '" + path + "'."))
    { }
}

public class MelronoImageFileNotFoundException : MelronoCriticalException
{
    public MelronoImageFileNotFoundException(string path)
        : base(string.IsNullOrEmpty(path) ? "Image file not found." : ("Image file not found at '" + path + "'."))
    { }
}

/// <summary>
/// Exception that aggregates multiple exceptions from image processing
/// </summary>
public class MelronoImageProcAggregateException: AggregateException
{
    public MelronoImageProcAggregateException(System.Collections.Generic.IEnumerable<System.Exception> innerExceptions) : base(innerExceptions) { }
}

/// <summary>
/// Base of the exceptions after which work cannot go on.
/// </summary>
public class MelronoCriticalException : MelronoException
{
    public MelronoCriticalException(string message) : base(message) { }
}
