/*
 * Turns any exception into a MelronoException and hands it to a viewer supplied from outside,
 * returning the viewer's answer as a DialogResult. ShowExceptionViewer handles four cases of
 * input: null, aggregate, already a MelronoException, or any other exception. It logs every case
 * except null, builds a private instance without retry/cancel buttons, and ShowDialog forwards
 * that instance to the static ExceptionViewer, which must be set before any call.
 */
using System;

namespace Helper
{
    public class MelronoExceptionViewer
    {
        /// <summary>
        /// Values are cast from the integer the viewer returns, so an IMelronoExceptionViewer
        /// implementation has to return these numbers.
        /// </summary>
        public enum DialogResult
        {
            None = 0,
            OK = 1,
            Cancel = 2,
            Abort = 3,
            Retry = 4,
            Ignore = 5,
            Yes = 6,
            No = 7,
        }

        /// <summary>
        /// Static hook read by every ShowExceptionViewer call; while it is null nothing is shown
        /// and only an error is logged.
        /// </summary>
        public static IMelronoExceptionViewer ExceptionViewer;


        private MelronoException ex;
        private bool retryCancelButtons;

        private MelronoExceptionViewer(MelronoException ex, bool retryCancelButtons)
        {
            this.ex = ex;
            this.retryCancelButtons = retryCancelButtons;
        }

        private DialogResult ShowDialog(object parent)
        {
            // When no viewer is set, -1 is cast to DialogResult; it matches none of the named
            // members, so a caller testing for OK or Cancel finds neither.
            int result = -1;
            if (ExceptionViewer != null)
            {
                result = ExceptionViewer.ViewMelronoException(ex, retryCancelButtons, parent);
            }
            else
            {
                LogInstance.Operation.Error("Can't show uninitialized exception viewer. Set the ExceptionViewer member before.");
            }
            return (DialogResult)result;
        }

        /// <summary>
        /// Shows the exception viewer with a custom/implemented ExceptionViewer.
        /// </summary>
        /// <param name="exc"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DialogResult ShowExceptionViewer(Exception exc, object parent = null)
        {
            MelronoException melronoException;
            if (exc == null)
            {
                // A null input is not logged; the viewer shows this placeholder text instead.
                melronoException = new MelronoException("Can't show exception viewer with invalid exception.");
            }
            else if (exc is AggregateException)
            {
                LogInstance.Operation.Error(exc);
                if (exc.InnerException != null)
                {
                    // Only the first inner exception of an aggregate is shown; the whole aggregate
                    // was logged just above.
                    melronoException = new MelronoException(exc.InnerException.Message, exc.InnerException);
                }
                else
                {
                    melronoException = new MelronoException(exc.Message);
                }
            }
            else if (exc is MelronoException)
            {
                LogInstance.Operation.Error(exc);
                melronoException = exc as MelronoException;
            }
            else
            {
                LogInstance.Operation.Error(exc);
                melronoException = new MelronoException(exc.Message, exc);
            }
            // The public entry point always asks for a dialog without retry/cancel buttons.
            var viewer = new MelronoExceptionViewer(melronoException, false);

            return viewer.ShowDialog(parent);
        }
    }
}
