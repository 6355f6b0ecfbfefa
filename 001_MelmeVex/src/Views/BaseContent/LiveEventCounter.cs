/*
 * Stores one app-wide integer, parsed from text by SetCode, in a static property.
 */
using System;

namespace MelmeVex.Views.BaseContent
{
    public class LiveEventCounter
    {
        public static int Code { get; internal set; }
        public static LiveEventCounter Instance = new LiveEventCounter();
        /// <summary>
        /// A null string gives 0; text that is not a whole number throws FormatException and leaves
        /// Code unchanged.
        /// </summary>
        public void SetCode(string code)
        {
            Code = Convert.ToInt32(code);
        }
    }
}
