/*
 * Maps a WinForms Keys value, which is a key code plus modifier bits, to the character it types on
 * a US layout. Any chord that includes Control or Alt, and any key outside the handled ranges,
 * gives '\0'. Caps Lock is not consulted.
 */
using System.Windows.Forms;

namespace IOT.IOTStrLib
{
	/// <summary>
	/// Converts keys to the characters they type.
	/// </summary>
	public static class KeysConvert
	{
		private const string Digits = "0123456789";
		private const string ShiftedDigits = ")!@#$%^&*(";

		/// <summary>
		/// The character a key (with Shift) types on a US keyboard, or '\0' for keys that type none.
		/// </summary>
		public static char KeysToChar(Keys keyData)
		{
			// Masking with KeyCode strips the modifier bits, so Shift+A compares equal to Keys.A
			// below.
			Keys key = keyData & Keys.KeyCode;
			bool shift = (keyData & Keys.Shift) == Keys.Shift;

			// Ctrl+C and Alt+F both return '\0', even though their key codes are letters.
			if ((keyData & (Keys.Control | Keys.Alt)) != 0)
			{
				return '\0';
			}
			if (key >= Keys.A && key <= Keys.Z)
			{
				// Keys.C is two past Keys.A, which gives 'c', and 'C' when Shift is held.
				char letter = (char)('a' + (key - Keys.A));
				return shift ? char.ToUpper(letter) : letter;
			}
			if (key >= Keys.D0 && key <= Keys.D9)
			{
				// The digit offset indexes either string, so Shift+D2 gives '@' and D2 alone gives
				// '2'.
				return (shift ? ShiftedDigits : Digits)[key - Keys.D0];
			}
			if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
			{
				// Numeric keypad digits ignore Shift.
				return Digits[key - Keys.NumPad0];
			}
			switch (key)
			{
				case Keys.Space: return ' ';
				case Keys.Multiply: return '*';
				case Keys.Add: return '+';
				case Keys.Subtract: return '-';
				case Keys.Decimal: return '.';
				case Keys.Divide: return '/';
				case Keys.OemMinus: return shift ? '_' : '-';
				case Keys.Oemplus: return shift ? '+' : '=';
				case Keys.Oemcomma: return shift ? '<' : ',';
				case Keys.OemPeriod: return shift ? '>' : '.';
				case Keys.OemQuestion: return shift ? '?' : '/';
				case Keys.OemSemicolon: return shift ? ':' : ';';
				case Keys.OemQuotes: return shift ? '"' : '\'';
				case Keys.OemOpenBrackets: return shift ? '{' : '[';
				case Keys.OemCloseBrackets: return shift ? '}' : ']';
				case Keys.OemPipe: return shift ? '|' : '\\';
				case Keys.Oemtilde: return shift ? '~' : '`';
				default: return '\0';
			}
		}
	}
}
