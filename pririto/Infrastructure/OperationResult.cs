/*
 * Wraps an operation's outcome as IsSuccess and Message, plus a Value of type T in the generic
 * form. Success sets IsSuccess and, in the generic form, Value. Failure sets only Message, so
 * IsSuccess stays false and Value keeps its default.
 */
namespace Zennebex.Servizio.Infrastructure
{
    /// <summary>
    /// Outcome of an operation, as the till server also sends it.
    /// </summary>
    public class OperationResult
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }

        public static OperationResult Success()
        {
            return new OperationResult { IsSuccess = true };
        }

        public static OperationResult Failure(string message)
        {
            return new OperationResult { Message = message };
        }
    }

    public class OperationResult<T> : OperationResult
    {
        public T Value { get; set; }
        public T Result { get; set; }

        public static OperationResult<T> Success(T value)
        {
            return new OperationResult<T> { IsSuccess = true, Value = value };
        }

        /// <summary>
        /// new hides the base Failure, so calls through OperationResult&lt;T&gt; get the typed
        /// result.
        /// </summary>
        public static new OperationResult<T> Failure(string message)
        {
            return new OperationResult<T> { Message = message };
        }
    }
}
