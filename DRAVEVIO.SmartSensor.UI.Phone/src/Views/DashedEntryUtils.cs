/*
 * Works out where the text cursor should land after an entry's text changes, shifting it past a
 * '-' so the caret steps over dash positions when characters are deleted or inserted.
 */
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public static class DashedEntryUtils
    {
        static public int GetCursorPosition(string newText, int cursorPosition, int oldTextLength, int maxLength = -1)
        {
            if (string.IsNullOrEmpty(newText) || cursorPosition <= 0)
            {
                return 0;
            }

            if (maxLength > 0 && cursorPosition >= maxLength)
            {
                return maxLength;
            }

            if (oldTextLength > newText.Length)
            {
                if (cursorPosition > newText.Length)
                {
                    return newText.Length;
                }

                // On deletion, a dash just before the cursor pulls it back one place: newText
                // "12-3" with cursor 3 has '-' at index 2, so 2 is returned.
                if ((newText[cursorPosition - 1] == '-'))
                {
                    return (cursorPosition - 1);
                }
            }
            else if ((oldTextLength < newText.Length) && (cursorPosition < newText.Length) && (newText[cursorPosition - 1] == '-'))
            {
                return (cursorPosition + 1);
            }

            if (cursorPosition > newText.Length)
            {
                return newText.Length;
            }

            return cursorPosition;
        }
    }
}
