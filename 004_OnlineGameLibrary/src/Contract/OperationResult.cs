/*
 * Serializable outcome of a service call: a success flag plus an optional message, built through
 * the two static factories.
 */
using System.Runtime.Serialization;

namespace OnlineGameLibrary.Contract
{
    [DataContract(Namespace = "http://gameservice")]
    public class OperationResult
    {
        private bool _issuccess;

        [DataMember]
        public bool IsSuccess
        {
            get { return _issuccess; }
            set { _issuccess = value; }
        }

        private string _resultmessage;

        [DataMember]
        public string ResultMessage
        {
            get { return _resultmessage; }
            set { _resultmessage = value; }
        }

        /// <summary>
        /// Leaves ResultMessage null; only Failed sets a message.
        /// </summary>
        public static OperationResult Success()
        {
            OperationResult or = new OperationResult();
            or.IsSuccess = true;
            return or;
        }

        /// <summary>
        /// Returns IsSuccess false with the given reason as ResultMessage, stored exactly as
        /// passed, null included.
        /// </summary>
        public static OperationResult Failed(string reason)
        {
            OperationResult or = new OperationResult();
            or.IsSuccess = false;
            or.ResultMessage = reason;
            return or;
        }
    }
}
