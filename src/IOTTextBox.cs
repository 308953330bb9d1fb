/*
 * A text box that shows bound data through a character mask, takes the mask off again when the
 * value is parsed back, and reapplies it after every text change. Mask letters stand for character
 * classes, each tested by a one-character regex. ApplyInputMask and RemoveInputMask each walk the
 * mask and the text side by side. OnKeyPress records the typed character and the caret position,
 * and OnTextChanged uses both to put the caret back after it rewrites Text. Focus handlers can
 * select all text on entry and move the caret to the start on leave, and Enter can move focus to
 * the next control.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace BridaRel
{
	public class IOTTextBox : OakLeaf.MM.Main.Windows.Forms.mmTextBox, IEnterKeyTabInterface
	{
		public delegate void InputMaskChangedHandler(object sender, TextChangedEventArgs e);
		[Browsable(true), Category("Property Changed"), Description("Occurs when the input mask is changed.")]
		public event InputMaskChangedHandler InputMaskChangedEvent;

		/// <summary>
		/// Backing field for ShouldEnterKeyActAsTab, false until set, read by ProcessEnterKey.
		/// </summary>
		private bool shouldEnterKeyActAsTab;
		
		public IOTTextBox()
			: base()
		{
			InitializeComponent();

			// Assigning the virtual handler gives the event a subscriber before any mask is set,
			// so the InputMask setter can raise it without a null check.
			InputMaskChangedEvent = new InputMaskChangedHandler(this.OnInputMaskChanged);
		}

		/// <summary>
		/// Letters handled in the mask switches are placeholders that take one input character
		/// each. Any other mask character, including '$', ',', '.' and ' ', is copied to the output
		/// as a literal. '!' accepts any character and upper-cases it.
		/// </summary>
		public const char LOWERTOUPPER = '!';
		public const char DIGITSSPACESANDSIGNS = '#';
		public const char CURRENCYSYMBOL = '$';
		public const char DIGITSEPERATOR = ',';
		public const char PERIOD = '.';
		public const char NUMERIC = '9';
		public const char ALPHA = 'A';
		public const char LOGICAL = 'L';
		public const char ALPHANUMERIC = 'N';
		public const char UPPERALPHA = 'U';
		public const char LOWERALPHA = 'W';
		public const char ANYCHARACTER = 'X';
		public const char YESNO = 'Y';
		public const char SPACE = ' ';
		/// <summary>
		/// Each pattern is matched against a single character. The U and W patterns accept either
		/// case, and the character is converted afterwards. '.' does not match '\n', so a newline
		/// is skipped at an X position.
		/// </summary>
		public const string DIGITSSPACESANDSIGNSREGEX = @"[\d\+\-\.\s]";
		public const string NUMERICREGEX = @"[\d]";
		public const string ALPHAREGEX = @"[a-zA-Z]";
		public const string LOGICALREGEX = @"[yntfYNTF]";
		public const string ALPHANUMERICREGEX = @"[a-zA-Z\d]";
		public const string UPPERALPHAREGEX = @"[a-zA-Z]";
		public const string LOWERALPHAREGEX = @"[a-zA-Z]";
		public const string ANYCHARACTERREGEX = @".";
		public const string YESNOREGEX = @"[ynYN]";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Subscribes the focus handlers that carry out SelectOnEntry and ShowBeginning.
		/// </summary>
		private void InitializeComponent()
		{
			this.Leave += new System.EventHandler(this.IOTTextBox_Leave);
			this.Enter += new System.EventHandler(this.IOTTextBox_Enter);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region --------------[ EVENTS ] ---------------
		private void IOTTextBox_Enter(object sender, System.EventArgs e)
		{
			if (SelectOnEntry)
			{
				this.SelectAll();
			}
		}

		/// <summary>
		/// Putting the caret at index 0 brings the start of long text back into view once focus
		/// leaves.
		/// </summary>
		private void IOTTextBox_Leave(object sender, System.EventArgs e)
		{
			if (ShowBeginning)
			{
				this.SelectionStart = 0;
			}
		}
		#endregion

		#region --------------[ PROPERTIES ] --------------

		[Browsable(true), Category("Behavior"), DefaultValue(false), Description("Indicates if the enter key should act like a tab.")]
		public bool ShouldEnterKeyActAsTab
		{
			get { return shouldEnterKeyActAsTab; }
			set { shouldEnterKeyActAsTab = value; }
		}

		private bool _showBeginning= true;
		[Browsable(true), Category("Behavior"), DefaultValue(true), Description("Indicates if the beginning of the text should be shown when leaving the textbox.")]
		public bool ShowBeginning
		{
			get { return this._showBeginning; }
			set { this._showBeginning = value; }
		}

		private bool _selectOnEntry= true;
		[Browsable(true), Category("Behavior"), DefaultValue(true), Description("Indicates if the entire text should be selected when entering the textbox.")]
		public bool SelectOnEntry
		{
			get { return this._selectOnEntry; }
			set { this._selectOnEntry = value; }
		}

		private string _inputMask = "";
		[Browsable(true), Category("Data"), DefaultValue(""), Description("The input mask to apply to the textbox.")]
		public string InputMask
		{
			get { return this._inputMask; }
			// Null is stored as empty. The event fires before the field changes, so handlers still
			// read the old mask from InputMask. A non-empty mask caps MaxLength at its length
			// ("(999) 999-9999" gives 14). Clearing the mask leaves MaxLength unchanged.
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				if (!value.Equals(this._inputMask))
				{
					InputMaskChangedEvent(this, new TextChangedEventArgs(this._inputMask, value));
				}
				this._inputMask = value;
				if (this._inputMask.Length > 0)
				{
					this.MaxLength = this._inputMask.Length;
				}
			}
		}

		private bool _storeInputMask= false;
		[Browsable(true), Category("Data"), DefaultValue(false), Description("Indicates if the input mask should be stored in the database with the data.")]
		public bool StoreInputMask
		{
			get { return this._storeInputMask; }
			set { this._storeInputMask = value; }
		}

		private bool _removeExcessSpace= true;
		[Browsable(true), Category("Data"), DefaultValue(true), Description("Indicates if the spaces at the beginning and end of the data should be trimmed before being stored.")]
		public bool RemoveExcessSpace
		{
			get { return this._removeExcessSpace; }
			set { this._removeExcessSpace = value; }
		}
		#endregion

		#region --------------[ INPUT MASK ] --------------

		/// <summary>
		/// Each mask character adds exactly one output character, so a non-empty mask always gives
		/// a result as long as the mask, and input beyond it is dropped. Example: mask "99-99" and
		/// text "1a234". '1' fills the first slot. 'a' is rejected and skipped, so '2' fills the
		/// second. '-' is inserted without consuming '3'. Then '3' and '4' fill the rest, giving
		/// "12-34". An empty mask returns the text as given.
		/// </summary>
		public string ApplyInputMask(string textToMask, string inputMask)
		{
			int intPosInText;
			int i;
			string strTempText = "";

			if (inputMask.Equals(string.Empty))
			{
				strTempText = textToMask;
			}
			else
			{
				intPosInText = 0;
				for (i = 0; i <= inputMask.Length - 1; i++)
				{
					bool doOnce = false;
					do
					{
						// Once the input runs out, placeholders become spaces and literals are
						// still copied, so the output keeps the mask's full length.
						if (intPosInText >= textToMask.Length) //pad the end of the input with spaces
						{
							doOnce = true;
							switch (inputMask[i])
							{
								case LOWERTOUPPER:
								case DIGITSSPACESANDSIGNS:
								case NUMERIC:
								case ALPHA:
								case LOGICAL:
								case ALPHANUMERIC:
								case UPPERALPHA:
								case LOWERALPHA:
								case ANYCHARACTER:
								case YESNO:
									strTempText += " ";
									break;
								default:
									strTempText += inputMask[i].ToString();
									break;
							}
						}
						else //actually do something
						{
							switch (inputMask[i])
							{
								case LOWERTOUPPER:
									strTempText += textToMask[intPosInText].ToString().ToUpper();
									doOnce = true;
									intPosInText++;
									break;
								case DIGITSSPACESANDSIGNS:
									if (System.Text.RegularExpressions.Regex.Match(textToMask[intPosInText].ToString(), DIGITSSPACESANDSIGNSREGEX).Success)
									{
										strTempText += textToMask[intPosInText].ToString();
										doOnce = true;
										intPosInText++;
									}
									else
									{
										// The rejected character is dropped, and the do-while
										// retries the same mask position with the next input
										// character.
										doOnce = false;
										intPosInText++;
									}
									break;
								case NUMERIC:
									if (System.Text.RegularExpressions.Regex.Match(textToMask[intPosInText].ToString(), NUMERICREGEX).Success)
									{
										strTempText += textToMask[intPosInText].ToString();
										doOnce = true;
										intPosInText++;
									}
									else
									{
										doOnce = false;
										intPosInText++;
									}
									break;
								case ALPHA:
									if (System.Text.RegularExpressions.Regex.Match(textToMask[intPosInText].ToString(), ALPHAREGEX).Success)
									{
										strTempText += textToMask[intPosInText].ToString();
										doOnce = true;
										intPosInText++;
									}
									else
									{
										doOnce = false;
										intPosInText++;
									}
									break;
								case LOGICAL:
									if (System.Text.RegularExpressions.Regex.Match(textToMask[intPosInText].ToString(), LOGICALREGEX).Success)
									{
										strTempText += textToMask[intPosInText].ToString();
										doOnce = true;
										intPosInText++;
									}
									else
									{
										doOnce = false;
										intPosInText++;
									}
									break;
								case ALPHANUMERIC:
									if (System.Text.RegularExpressions.Regex.Match(textToMask[intPosInText].ToString(), ALPHANUMERICREGEX).Success)
									{
										strTempText += textToMask[intPosInText];
										doOnce = true;
										intPosInText++;
									}
									else
									{
										doOnce = false;
										intPosInText++;
									}
									break;
								case UPPERALPHA:
									if (System.Text.RegularExpressions.Regex.Match(textToMask[intPosInText].ToString(), UPPERALPHAREGEX).Success)
									{
										strTempText += textToMask[intPosInText].ToString().ToUpper();
										doOnce = true;
										intPosInText++;
									}
									else
									{
										doOnce = false;
										intPosInText++;
									}
									break;
								case LOWERALPHA:
									if (System.Text.RegularExpressions.Regex.Match(textToMask[intPosInText].ToString(), LOWERALPHAREGEX).Success)
									{
										strTempText += textToMask[intPosInText].ToString().ToLower();
										doOnce = true;
										intPosInText++;
									}
									else
									{
										doOnce = false;
										intPosInText++;
									}
									break;
								case YESNO:
									if (System.Text.RegularExpressions.Regex.Match(textToMask[intPosInText].ToString(), YESNOREGEX).Success)
									{
										strTempText += textToMask[intPosInText].ToString();
										doOnce = true;
										intPosInText++;
									}
									else
									{
										doOnce = false;
										intPosInText++;
									}
									break;
								case ANYCHARACTER:
									if (System.Text.RegularExpressions.Regex.Match(textToMask[intPosInText].ToString(), ANYCHARACTERREGEX).Success)
									{
										strTempText += textToMask[intPosInText].ToString();
										doOnce = true;
										intPosInText++;
									}
									else
									{
										doOnce = false;
										intPosInText++;
									}
									break;
								default:
									// A typed character equal to the literal is consumed so it is
									// not doubled. Otherwise the literal is inserted and the input
									// character is left for the next mask position.
									if (inputMask[i] == textToMask[intPosInText])
									{
										intPosInText++;
									}
									doOnce = true;
									strTempText += inputMask[i].ToString();
									break;
							}
						}
					} while (!doOnce);
				}
			}
			return strTempText;
		}

		public string ApplyInputMask(string textToMask)
		{
			return ApplyInputMask(textToMask, this.InputMask);
		}

		/// <summary>
		/// Placeholders copy the character at their position, padding spaces included, and literals
		/// are dropped. A literal consumes a character only when it equals that literal. Example:
		/// mask "99-99" and "12-34" give "1234". "12-  " gives "12  ", which is why
		/// ParseEventHandler can trim.
		/// </summary>
		public string RemoveInputMask(string maskedText, string inputMask) //assumes the maskedText conforms to the input mask
		{
			int intPosInText;
			int i;
			string strTempText = "";

			if (inputMask.Equals(string.Empty))
			{
				strTempText = maskedText;
			}
			else
			{
				intPosInText = 0;
				for (i = 0; i <= inputMask.Length - 1; i++)
				{
					bool doOnce = false;
					do
					{
						// Every branch here ends the do-while, so each mask character is visited
						// once. Mask characters past the end of the text add nothing.
						if (intPosInText >= maskedText.Length) //there are extra characters at the end of the mask
						{
							doOnce = true;
						}
						else //actually do something
						{
							switch (inputMask[i])
							{
								case LOWERTOUPPER:
								case DIGITSSPACESANDSIGNS:
								case NUMERIC:
								case ALPHA:
								case LOGICAL:
								case ALPHANUMERIC:
								case UPPERALPHA:
								case LOWERALPHA:
								case YESNO:
								case ANYCHARACTER:
									strTempText += maskedText[intPosInText].ToString();
									doOnce = true;
									intPosInText++;
									break;
								default:
									if (inputMask[i] == maskedText[intPosInText])
									{
										intPosInText++;
									}
									doOnce = true;
									break;
							}
						}
					} while (!doOnce);
				}
			}
			return strTempText;
		}

		public string RemoveInputMask(string maskedText)
		{
			return RemoveInputMask(maskedText, this.InputMask);
		}
		#endregion

		#region --------------[ OVERRIDDEN BASE FUNCTIONS ]--------------

		/// <summary>
		/// When bound data is displayed, the base formatting runs first and its string is then
		/// masked.
		/// </summary>
		protected override void FormatEventHandler(object sender, ConvertEventArgs cevent)
		{
			base.FormatEventHandler(sender, cevent);
			if (this.InputMask.Length > 0)
			{
				cevent.Value = this.ApplyInputMask(cevent.Value.ToString());
			}
		}

		/// <summary>
		/// On the way back to the data source, the mask is removed unless StoreInputMask is set,
		/// and surrounding spaces are trimmed if RemoveExcessSpace is set. Convert.ChangeType then
		/// produces DesiredType and throws when the string cannot convert, such as an empty string
		/// to Int32.
		/// </summary>
		protected override void ParseEventHandler(object sender, ConvertEventArgs cevent)
		{
			base.ParseEventHandler(sender, cevent);
			string temp = cevent.Value.ToString();
			if (!this.StoreInputMask && this.InputMask.Length > 0)
			{
				temp = this.RemoveInputMask(temp);
			}
			if (this.RemoveExcessSpace)
			{
				temp = temp.Trim();
			}
			cevent.Value = Convert.ChangeType(temp, cevent.DesiredType);
		}

		/// <summary>
		/// Caret position captured in OnKeyPress before the edit, used by OnTextChanged to find the
		/// typed character.
		/// </summary>
		private int _selStartAtKeyPress;
		protected override void OnTextChanged(EventArgs e)
		{
			int intTempSelStart;
			int intTempPos;
			
			base.OnTextChanged(e);

			if (this.InputMask.Length > 0)
			{
				intTempSelStart = this.SelectionStart;
				intTempPos = 0;
				// Reapplying the mask to the whole text keeps it in mask form after every edit.
				// The text is cut after the last filled placeholder and the literals that follow
				// it, which drops the space padding added for unfilled placeholders (a position
				// is unfilled where it matches the mask applied to no text), even where a literal
				// ends the mask. TrimEnd with an empty array then trims trailing whitespace.
				string strMasked = ApplyInputMask(this.Text);
				string strUnfilled = ApplyInputMask(string.Empty);
				int intEnd = strMasked.Length;
				while (intEnd > 0 && strMasked[intEnd - 1] == strUnfilled[intEnd - 1]) intEnd--;
				while (intEnd < strMasked.Length && strUnfilled[intEnd] == this.InputMask[intEnd]) intEnd++;
				this.Text = strMasked.Substring(0, intEnd).TrimEnd(new char[0]);
				// Rewriting Text moves the caret, so it is placed just after the nearest copy of
				// the last typed character. The search looks forward from the caret position at
				// key press, clamped to the text's last index, then backward. Example: mask
				// "99-99", text "12", '3' typed at 2. Text becomes "12-3", IndexOf('3', 2) is 3,
				// and the caret goes to 4, past the inserted dash.
				if (intTempSelStart != this.InputMask.Length + 1)
				{
					intTempPos = this.Text.IndexOf(this._lastKeyPressed, Math.Min(this._selStartAtKeyPress, Math.Max(this.Text.Length - 1, 0)));
					if (intTempPos >= 0)
					{
						intTempSelStart = intTempPos + 1;
					}
					else
					{
						intTempPos = this.Text.LastIndexOf(this._lastKeyPressed, Math.Min(this._selStartAtKeyPress, Math.Max(this.Text.Length - 1, 0)));
						if (intTempPos >= 0)
						{
							intTempSelStart = intTempPos + 1;
						}
					}
				}
				this.SelectionStart = intTempSelStart;
			}
		}

		private char _lastKeyPressed;

		/// <summary>
		/// The key and caret are stored before base processing so that the TextChanged caused by
		/// this key can use them. The character's case is converted to match how ApplyInputMask
		/// will rewrite it at that mask position, so the later search can find it.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			this._lastKeyPressed = e.KeyChar;
			this._selStartAtKeyPress = this.SelectionStart;

			if (this.InputMask.Length > 0)
			{
				if (this._selStartAtKeyPress < this.InputMask.Length)
				{
					switch (this.InputMask[this._selStartAtKeyPress])
					{
						case LOWERTOUPPER:
							this._lastKeyPressed = this._lastKeyPressed.ToString().ToUpper()[0];
							break;
						case UPPERALPHA:
							this._lastKeyPressed = this._lastKeyPressed.ToString().ToUpper()[0];
							break;
						case LOWERALPHA:
							this._lastKeyPressed = this._lastKeyPressed.ToString().ToLower()[0];
							break;
						default:
							break;
					}
				}
			}

			base.OnKeyPress(e);

			// Enter is handled after the base processing, and ProcessEnterKey decides whether it
			// moves focus.
			if (e.KeyChar == (char)Keys.Enter)
			{
				ProcessEnterKey();
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}
		#endregion

		/// <summary>
		/// Hook for subclasses, raised through InputMaskChangedEvent with arguments built from the
		/// previous and the new mask. It does nothing here.
		/// </summary>
		protected virtual void OnInputMaskChanged(object sender, TextChangedEventArgs e)
		{
		}

		#region --------------[ IEnterKeyTabInterface MEMBERS ] --------------

		/// <summary>
		/// Moves focus forward through tab-stop controls, including nested ones, and wraps past the
		/// last control, only when ShouldEnterKeyActAsTab is set.
		/// </summary>
		public void ProcessEnterKey()
		{
			if (this.ShouldEnterKeyActAsTab)
			{
				this.FindForm().SelectNextControl(this, true, true, true, true);
			}
		}
		#endregion
	}
}
