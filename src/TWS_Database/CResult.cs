/*
 * Wraps an operation's outcome for data-contract serialization. Result carries the value and
 * ErrorMessage carries the failure text, which stays null unless set. Both are plain get/set
 * properties marked DataMember, so both travel with the contract.
 */
using System.Runtime.Serialization;

namespace TWS_Database
{
    /// <summary>
    /// Answer of an operation: its Result, or the ErrorMessage of what failed.
    /// </summary>
    [DataContract]
    public class CResult<T>
    {
        private T _result;
        private string _errorMessage = null;

        [DataMember]
        public T Result
        {
            get
            {
                return (this._result);
            }
            set
            {
                this._result = value;
            }
        }

        [DataMember]
        public string ErrorMessage
        {
            get
            {
                return (this._errorMessage);
            }
            set
            {
                this._errorMessage = value;
            }
        }
    }
}
