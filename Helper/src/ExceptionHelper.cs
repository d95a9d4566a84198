using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace Helper
{
    /// <summary>
    /// a small helper class that is used for exception serialization
    /// </summary>
    public static class ExceptionHelper
    {
        /// <summary>
        /// name for hint header
        /// </summary>
        public const string HINT = "Hint";

        /// <summary>
        /// writes an exception to xml using reflection
        /// </summary>
        /// <param name="e">exception to write</param>
        /// <param name="writer">xml writer</param>
        public static void WriteXml(this Exception e, XmlWriter writer)
        {
            if (e != null && writer != null)
            {
                WriteXml(e, writer, DateTime.MinValue);
            }
        }

        /// <summary>
        /// writes an exception to xml using reflection
        /// </summary>
        /// <param name="e">exception to write</param>
        /// <param name="writer">xml writer</param>
        /// <param name="time">optional time on when the error occured</param>
        public static void WriteXml(this Exception e, XmlWriter writer, DateTime time)
        {
            if (e != null && writer != null)
            {
                try
                {
                    Type expType = typeof(Exception);
                    Type aggrType = typeof(AggregateException);
                    Type type = e.GetType();
                    writer.WriteStartElement(type.Name);
                    if (time != DateTime.MinValue)
                    {
                        writer.WriteAttributeString("Time", time.ToString("G"));
                    }

                    PropertyInfo[] properties = type.GetProperties();
                    Boolean isAggrType = aggrType.IsAssignableFrom(type);
                    foreach (PropertyInfo pi in properties)
                    {
                        Object val = pi.GetValue(e);
                        if (expType.IsAssignableFrom(pi.PropertyType))
                        {
                            writer.WriteStartElement(pi.Name);
                            if (val != null)
                            {
                                Exception innerException = val as Exception;
                                WriteXml(innerException, writer);
                            }
                            writer.WriteEndElement();
                        }
                        else if (isAggrType && pi.Name == "InnerExceptions")
                        {
                            IEnumerable<Exception> exceptions = pi.GetValue(e) as IEnumerable<Exception>;
                            writer.WriteStartElement(pi.Name);
                            if (exceptions != null)
                            {
                                foreach (Exception exp in exceptions)
                                {
                                    WriteXml(exp, writer);
                                }
                            }
                            writer.WriteEndElement();
                        }else if(pi.PropertyType.IsAssignableFrom(typeof(IDictionary)) && pi.Name == "Data")
                        {
                            IDictionary dictionary = pi.GetValue(e) as IDictionary;
                            if (dictionary != null && dictionary.Count > 0)
                            {
                                writer.WriteStartElement("Data");
                                foreach (DictionaryEntry item in e.Data)
                                {
                                    writer.WriteStartElement(item.Key.ToString().Replace(' ', '_'));
                                    writer.WriteValue(item.Value != null ? item.Value.ToString() : String.Empty);
                                    writer.WriteEndElement();
                                }
                                writer.WriteEndElement();
                            }
                        }
                        else
                        {
                            IXmlSerializable xmlObj = val as IXmlSerializable;
                            if (xmlObj != null)
                            {
                                writer.WriteStartElement(pi.Name);
                                xmlObj.WriteXml(writer);
                                writer.WriteEndElement();
                            }
                            else
                            {
                                writer.WriteStartElement(pi.Name);
                                writer.WriteValue(val != null ? val.ToString() : String.Empty);
                                writer.WriteEndElement();
                            }
                        }
                    }
                    writer.WriteEndElement();
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// gets if this aggregated exception is only an operationcanceled exception
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static Boolean OnlyOperationCanceledExceptions(this AggregateException ex)
        {
            var innerExceptions = ex.Flatten().InnerExceptions;
            return innerExceptions.Count > 0 && innerExceptions.All(inner => inner is OperationCanceledException);
        }
        /// <summary>
        /// flattens an exception and returns an enumerable
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static IEnumerable<Exception> FlattenException(this Exception exception)
        {
            yield return exception;

            var aggregateException = exception as AggregateException;
            if (aggregateException != null)
            {
                foreach (var innerException in aggregateException.InnerExceptions.SelectMany(ex => ex.FlattenException().Select(innerEx => innerEx)))
                {
                    yield return innerException;
                }
            }
            else if (exception.InnerException != null)
            {
                foreach (var innerException in exception.InnerException.FlattenException())
                {
                    yield return innerException;
                }
            }
        }
        /// <summary>
        /// flattens an aggregate exception messages
        /// </summary>
        /// <param name="ex">aggregate exception</param>
        /// <returns>joined string of all the messages</returns>
        public static String FlattenAggregateExceptionMessage(AggregateException ex)
        {
            IList<String> msgs = FlatenExceptionMessages(ex);
            return String.Join(", ", msgs.Distinct());
        }

        /// <summary>
        /// flattens the given exception messages
        /// </summary>
        /// <param name="ex">aggregate exception</param>
        /// <returns>list of messages</returns>
        private static IList<String> FlatenExceptionMessages(Exception ex)
        {
            List<String> msgs = new List<string>();
            if (ex != null)
            {
                msgs.Add(ex.Message);
                var aggregate = ex as AggregateException;
                if (aggregate != null)
                {
                    var exceptions = aggregate.Flatten().InnerExceptions;
                    foreach (var exception in exceptions)
                    {
                        msgs.AddRange(FlatenExceptionMessages(exception));
                    }
                }
                else
                {
                    msgs.AddRange(FlatenExceptionMessages(ex.InnerException));
                }
            }
            return msgs;
        }

        /// <summary>
        /// adds a hint to a given exception.
        /// this is used to capture additional information to the error itself
        /// This functionality can be used to track an exception and giving some additional hints
        /// to make the error more clear for the user or the developer
        /// </summary>
        /// <param name="ex">exception to add the hint</param>
        /// <param name="hint">hint to add</param>
        public static void AddHint(this Exception ex, String hint)
        {
            ex.Data[HINT] = hint;
        }
    }
}
