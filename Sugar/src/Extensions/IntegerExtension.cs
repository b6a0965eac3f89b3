/*
 * Spells out the integers zero through twenty as lowercase English words; any other value,
 * including a negative, logs a warning and yields an empty string.
 */
namespace Sugar.Extensions
{
	public static class IntegerExtension
	{
		public static string ToWord(this int val)
		{
	        switch (val)
            {
                case 0:  
					return "zero";  
				case 1:  
					return "one";  
				case 2:  
					return "two";  
				case 3:  
					return "three";  
				case 4:  
					return "four";  
				case 5:  
					return "five";  
				case 6:  
					return "six";  
				case 7:  
					return "seven";  
				case 8:  
					return "eight";  
				case 9:  
					return "nine";  
				case 10:  
					return "ten";  
				case 11:  
					return "eleven";  
				case 12:  
					return "twelve";  
				case 13:  
					return "thirteen";  
				case 14:  
					return "fourteen";  
				case 15:  
					return "fifteen";  
				case 16:  
					return "sixteen";  
				case 17:  
					return "seventeen";  
				case 18:  
					return "eighteen";  
				case 19:  
					return "nineteen";  
				case 20:  
					return "twenty";                
				default:
					// Callers get string.Empty instead of an exception, so a value such as 21 or
					// -1 produces empty text along with the warning.
					Application.LogWarning( string.Format( "Invalid number for pluralization: {0}", val ) );
					return string.Empty;
			}
		}
	}
}
