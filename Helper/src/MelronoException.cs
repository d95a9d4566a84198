using System;
using System.Collections.Generic;
using System.Linq;
using Helper;

/// <summary>
/// Basic class for exceptions
/// </summary>
public class MelronoException : Exception
{
    public MelronoException() : base()
    {
        AddDateTime();
    }

    public MelronoException(string message) :
        base(message)
    {
        AddDateTime();
    }

    /// <summary>
    /// The second text is appended in parentheses after a blank line, to keep details apart from
    /// the main message.
    /// </summary>
    public MelronoException(string message, string inBrackets) :
        this(message + "\r\n\r\n(" + inBrackets + ")")
    { }

    /// <summary>
    /// Emgu CV exceptions are rewrapped as MelronoException, with their stack trace in the message;
    /// every other exception is passed through unchanged.
    /// </summary>
    static Exception ConvertException(Exception inEx)
    {
        Exception ret = inEx;
        if (inEx != null)
        {
            string exceptionTypeFullName = inEx.GetType().FullName;
            if (exceptionTypeFullName == "Emgu.CV.Util.CvException")
            {
                ret = new MelronoException(inEx.Message, inEx.StackTrace);
            }
        }
        return ret;
    }

    public MelronoException(string message, Exception innerException) :
        base(message, ConvertException(innerException))
    {
        AddDateTime();
    }

    public MelronoException(string message, MelronoException innerException) :
        this(message, ConvertException(innerException))
    {
    }

    public MelronoException(string message, string inBrackets, Exception innerException) :
        this(message + " (" + inBrackets + ")", ConvertException(innerException))
    {
    }

    public MelronoException(Exception exception, MelronoException innerException) :
        this(exception.Message, ConvertException(innerException))
    { }

    /// <summary>
    /// The message of the inner MelronoException summarises every nesting level of the aggregate, while
    /// only its first inner exception is kept as the cause.
    /// </summary>
    public MelronoException(string message, AggregateException agExc) :
        this(message, new MelronoException(GetAggreateMessage(agExc), agExc.InnerException))
    {
    }
    

    /// <summary>
    /// Data.Add throws if the key already exists, so this must run once per instance; chained
    /// constructors call it only at the end of the chain.
    /// </summary>
    void AddDateTime()
    {
        // Local time, day first. Example: "5/03/2024 14:07:09,123".
        Data.Add(KEY_DATETIME, DateTime.Now.ToString("d/MM/yyyy HH:mm:ss,fff"));
    }

    /// <summary>
    /// Goes level by level through the aggregate's inner chains, grouping equal messages. Three
    /// identical messages on one level become "3x  message".
    /// </summary>
    static string GetAggreateMessage(Exception exc)
    {
        string message = "";

        if (exc is AggregateException aggException)
        {
            int level = 0;
            List<Exception> exceptions;
            do
            {
                exceptions = GetExceptionsOfLevel(aggException, level);

                var grouped = exceptions.OrderBy(ex => ex.Message).GroupBy(ex => ex.Message);

                foreach (var g in grouped)
                {
                    int count = g.Count();
                    if (count == 1)
                        message += g.First().Message + "\r\n";
                    else if(count > 0)
                        message += count.ToString() + "x  " + g.First().Message + "\r\n";
                }

                level++;
            } while (exceptions.Count > 0);
        }
        else if(exc != null)
            message += exc.Message + "\r\n";

        return message;
    }

    private static List<Exception> GetExceptionsOfLevel(AggregateException agExc, int level)
    {
        List<Exception> exceptions = new List<Exception>();
        foreach (var ex in agExc.InnerExceptions)
        {
            Exception child = GetExceptionOfLevel(ex, level);
            if (child != null)
                exceptions.Add(child);
        }
        return exceptions;
    }

    /// <summary>
    /// Returns null when the chain is shorter than the level.
    /// </summary>
    private static Exception GetExceptionOfLevel(Exception exc, int level)
    {
        Exception excChild = exc;
        while (level > 0 && excChild != null)
        {
            if (excChild != null)
            {
                excChild = excChild.InnerException;
                level--;
            }
        }

        return excChild;
    }


    /// <summary>
    /// Flattens an aggregate exception into a list of individual exceptions.
    /// </summary>
    /// <param name="exe"> Aggregated exception. </param>
    /// <returns> List of individual exceptions. </returns>
    public static List<Exception> ExceptionToList(Exception exe)
    {
        // Nested aggregates are flattened recursively; a non-aggregate input, including null,
        // becomes a one-item list.
        List<Exception> exc = new List<Exception>();

        if (exe is AggregateException aggEx)
            foreach (var inEx in aggEx.InnerExceptions)
                exc.AddRange(ExceptionToList(inEx));
        else
            exc.Add(exe);

        return exc;
    }

    /// <summary>
    /// Searches the exception hierarchy for an exception of the specified type.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="ex"> MelronoException object. </param>
    /// <returns></returns>
    public static bool Search<T>(MelronoException ex)
        where T : MelronoException
    {
        while (ex != null)
        {
            if (ex is T) return true;
            ex = ex.InnerException as MelronoException;
        }

        return false;
    }

    public delegate MelronoExceptionViewer.DialogResult ExceptionHandler(Exception exc);

    public const string KEY_DATETIME = "DateTime";
}
