/*
 * Pairs a numeric ad error code with its description; both are set once by the constructor and
 * cannot be changed from outside afterward.
 */
using UnityEngine;

namespace DravaRio
{
    public class AdsError
    {
        public AdsError(int errCode, string errDescription)
        {
            ErrorCode = errCode;
            Description = errDescription;
        }

        public int ErrorCode { get; private set; }
        public string Description { get; private set; }

        public override string ToString()
        {
            // The result is the code, then " : ", then the description; for example, code 3 with
            // "timeout" gives "3 : timeout".
            return ErrorCode + " : " + Description;
        }
    }
}
