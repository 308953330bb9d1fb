/*
 * Extends the framework's navigation toolbar with add, edit, delete, find, print, email, save,
 * undo and close buttons that drive a data-entry form. Each click runs a chain of bool-returning
 * Before, action and After events, and the chain stops at the first false. The default handlers
 * work on PrimaryBusinessObject through the form's binding manager for that object's current
 * table. The isAdding and isEditing flags set the form's mode, and each change walks the form's
 * controls to lock or unlock inputs and to swap buttons. Position, list and state events keep the
 * navigation buttons and the current row in step with the data.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Resources;
using OakLeaf.MM.Main.Business;
using OakLeaf.MM.Main.Windows.Forms;

#endregion

namespace BridaRel
{
	/// <summary>
	/// Summary description for IOTCommandToolBar.
	/// </summary>
	public class IOTCommandToolBar : mmNavigationToolBar
	{
		#region Delegates

		/// <summary>
		/// Every handler in this region except CloseFormHandler returns bool, and
		/// ButtonClickHandler joins them with &amp;&amp;, so a false return stops the chain. When
		/// several handlers are attached to one event, only the last one's return value reaches the
		/// chain.
		/// </summary>
		public delegate bool AddRecordHandler(object source, System.EventArgs e);

		public delegate bool AfterAddRecordHandler(object source, System.EventArgs e);

		public delegate bool AfterDeleteRecordHandler(object source, System.EventArgs e);

		public delegate bool AfterEditRecordHandler(object source, System.EventArgs e);

		public delegate bool AfterFindRecordHandler(object source, System.EventArgs e);

		public delegate bool AfterNavigationHandler(object source, System.EventArgs e);

		public delegate bool AfterPrintHandler(object source, System.EventArgs e);

		public delegate bool AfterSaveRecordHandler(object source, System.EventArgs e);

		public delegate bool AfterSendEmailHandler(object source, System.EventArgs e);

		public delegate bool AfterUndoRecordHandler(object source, System.EventArgs e);

		public delegate bool BeforeAddRecordHandler(object source, System.EventArgs e);

		public delegate bool BeforeCloseFormHandler(object source, System.EventArgs e);

		public delegate bool BeforeDeleteRecordHandler(object source, System.EventArgs e);

		public delegate bool BeforeEditRecordHandler(object source, System.EventArgs e);

		public delegate bool BeforeFindRecordHandler(object source, System.EventArgs e);

		public delegate bool BeforeNavigationHandler(object source, System.EventArgs e);

		public delegate bool BeforePrintHandler(object source, System.EventArgs e);

		public delegate bool BeforeSaveRecordHandler(object source, System.EventArgs e);

		public delegate bool BeforeSendEmailHandler(object source, System.EventArgs e);

		public delegate bool BeforeUndoRecordHandler(object source, System.EventArgs e);

		/// <summary>
		/// Returns nothing, so a close is never counted as a completed action and does not trigger
		/// the follow-up navigation refresh.
		/// </summary>
		public delegate void CloseFormHandler(object source, System.EventArgs e);

		/// <summary>
		/// Produces the object that defaultAddRecord passes to NewRow for a new row.
		/// </summary>
		public delegate object DefaultValuesDelegate();

		public delegate bool DeleteRecordHandler(object source, System.EventArgs e);

		public delegate bool EditRecordHandler(object source, System.EventArgs e);

		public delegate bool FindRecordHandler(object source, System.EventArgs e);

		/// <summary>
		/// Receives a NavigationEventArgs naming the move to make, which defaultNavigation switches
		/// on.
		/// </summary>
		public delegate bool NavigationHandler(object source, NavigationEventArgs e);

		public delegate bool PrintHandler(object source, System.EventArgs e);

		public delegate bool SaveRecordHandler(object source, System.EventArgs e);

		public delegate bool SendEmailHandler(object source, System.EventArgs e);

		public delegate bool UndoRecordHandler(object source, System.EventArgs e);

		#endregion Delegates

		#region Fields
		/// <summary>
		/// The command buttons are public so forms can change their visibility, text or order
		/// directly.
		/// </summary>
		public mmToolBarButton btnAdd;
		public mmToolBarButton btnEdit;
		public mmToolBarButton btnDelete;
		public mmToolBarButton btnFind;
		public mmToolBarButton btnPrint;
		public mmToolBarButton btnClose;
		public mmToolBarButton btnEmail;
		public mmToolBarButton btnSave;
		public mmToolBarButton btnUndo;
		/// <summary>
		/// Holds the answer to the last delete prompt. It starts at Yes and is updated only when a
		/// prompt is actually shown.
		/// </summary>
		private DialogResult _ConfirmDeleteRecord = DialogResult.Yes;
		protected bool _autoCenter = true;
		protected bool _autoSize = true;
		protected bool _confirmDelete = true;
		protected bool _confirmUndo = true;
		protected string _deleteConfirmMessage = "Are you sure you want to delete this record?";
		protected string _deleteConfirmCaption = "Confirm";
		protected string _undoConfirmMessage = "Are you sure you want to undo changes to this record?";
		protected string _undoConfirmCaption = "Confirm";
		/// <summary>
		/// Invoked by defaultAddRecord for the values of each new row; the constructor points it at
		/// defaultDefaultValues, which returns null.
		/// </summary>
		public DefaultValuesDelegate defaultValues;
		protected bool _isAdding = false;
		protected bool _isEditing = false;
		/// <summary>
		/// When set, isEditing always reads true, so the form stays in edit mode and the edit-only
		/// buttons stay visible.
		/// </summary>
		protected bool _alwaysEditing = false;
		/// <summary>
		/// Backing field only; assignment must go through PrimaryBusinessObject so the binding
		/// handlers move from the old object to the new one.
		/// </summary>
		protected mmBusinessObject _primaryBusinessObject = null;
		/// <summary>
		/// These handler instances are kept in fields so the same delegates can be attached to and
		/// later detached from the binding manager, the data view and the business object.
		/// </summary>
		protected EventHandler positionChangedEvent = null;
		protected ListChangedEventHandler listChangedEvent = null;
		/// <summary>
		/// Stays null until the current row cannot be read when a view is hooked; it then holds the
		/// one-shot handler that hooks ListChanged once rows exist.
		/// </summary>
		protected EventHandler bindListChangedEvent = null;
		protected mmBusinessStateChangeDelegate stateChangedEvent = null;
		/// <summary>
		/// enableControls tests these lists with Contains, so entries are matched by reference, and
		/// IgnoredTypes entries are matched by exact runtime type.
		/// </summary>
		protected List<object> _ignoredControls = new List<object>();
		protected List<object> _disabledOnEdit = new List<object>();
		protected List<object> _hiddenOnEdit = new List<object>();
		protected List<object> _shownOnEdit = new List<object>();
		protected List<object> _ignoredTypes = new List<object>();
		/// <summary>
		/// Only defaultSendEmail reads this; its Text becomes the mail address.
		/// </summary>
		protected Control _emailControl = null;
		#endregion Fields

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="container"></param>
		public IOTCommandToolBar(IContainer container)
		{
			// Adding to the container first gives the component its site, and DesignMode is read
			// from that site in the checks below.
			container.Add(this);
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

			// ParentForm is resolved only outside the designer, so at design time it stays null
			// and the setters and handlers below leave the designer's controls alone.
			if (!DesignMode)
			{
				ParentForm = mmAppDesktop.FormMgr.GetParentForm(this);
			}

			positionChangedEvent = new EventHandler(PositionChanged);
			listChangedEvent = new ListChangedEventHandler(ListChanged);

			// Forms replace defaultValues to seed new rows; until they do, NewRow gets null.
			defaultValues = defaultDefaultValues;

			stateChangedEvent = new mmBusinessStateChangeDelegate(PrimaryBusinessObject_StateChange);

			// Depends on InitializeComponent having created every button, because it reorders them
			// and fills the control lists with them.
			setDefaults();

			if (!DesignMode)
			{
				// Applies the starting mode to the form; both flags are false at this point, so
				// inputs start locked and the edit-only buttons start hidden.
				enableControls(ParentForm, (isAddingOrEditing));
			}
		}
		/// <summary>
		/// Reflects only prompts that were shown, so with ConfirmDelete off it keeps whatever value
		/// it last held.
		/// </summary>
		public DialogResult ConfirmDeleteRecordResult
		{
			get
			{
				return _ConfirmDeleteRecord;
			}
		}

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Assigning null runs the PrimaryBusinessObject setter, which detaches this toolbar's
			// handlers from the business object and binding manager before the components are
			// disposed.
			PrimaryBusinessObject = null;
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    var resources = new System.ComponentModel.ComponentResourceManager(typeof(IOTCommandToolBar));
            btnAdd = new OakLeaf.MM.Main.Windows.Forms.mmToolBarButton();
            btnEdit = new OakLeaf.MM.Main.Windows.Forms.mmToolBarButton();
            btnDelete = new OakLeaf.MM.Main.Windows.Forms.mmToolBarButton();
            btnFind = new OakLeaf.MM.Main.Windows.Forms.mmToolBarButton();
            btnPrint = new OakLeaf.MM.Main.Windows.Forms.mmToolBarButton();
            btnClose = new OakLeaf.MM.Main.Windows.Forms.mmToolBarButton();
            btnEmail = new OakLeaf.MM.Main.Windows.Forms.mmToolBarButton();
            btnSave = new OakLeaf.MM.Main.Windows.Forms.mmToolBarButton();
            btnUndo = new OakLeaf.MM.Main.Windows.Forms.mmToolBarButton();
            this.SuspendLayout();
            // 
            // ToolBarImageList
            // 
            this.ToolBarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ToolBarImageList.ImageStream")));
            this.ToolBarImageList.Images.SetKeyName(0, "Top.png");
            this.ToolBarImageList.Images.SetKeyName(1, "Previous.png");
            this.ToolBarImageList.Images.SetKeyName(2, "Next.png");
            this.ToolBarImageList.Images.SetKeyName(3, "Bottom.png");
            this.ToolBarImageList.Images.SetKeyName(4, "Add.png");
            this.ToolBarImageList.Images.SetKeyName(5, "Close.png");
            this.ToolBarImageList.Images.SetKeyName(6, "Cancel.png");
            this.ToolBarImageList.Images.SetKeyName(7, "Edit.png");
            this.ToolBarImageList.Images.SetKeyName(8, "Email.png");
            this.ToolBarImageList.Images.SetKeyName(9, "Find.png");
            this.ToolBarImageList.Images.SetKeyName(10, "Print.png");
            this.ToolBarImageList.Images.SetKeyName(11, "Save.png");
            this.ToolBarImageList.Images.SetKeyName(12, "Undo.png");
            // 
            // btnFirst
            // 
            this.btnFirst.Text = "F&irst";
            // 
            // btnPrior
            // 
            this.btnPrior.Text = "P&revious";
            this.btnPrior.ToolTipText = "Previous";
            // 
            // btnNext
            // 
            this.btnNext.Text = "&Next";
            // 
            // btnLast
            // 
            this.btnLast.Text = "&Last";
            // 
            // btnAdd
            // 
            this.btnAdd.BindingSource = null;
            this.btnAdd.BindingSourceMember = null;
            this.btnAdd.ImageIndex = 4;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Text = "&Add";
            this.btnAdd.ToolTipText = "Add";
            // 
            // btnEdit
            // 
            this.btnEdit.BindingSource = null;
            this.btnEdit.BindingSourceMember = null;
            this.btnEdit.ImageIndex = 7;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Text = "&Edit";
            this.btnEdit.ToolTipText = "Edit";
            // 
            // btnDelete
            // 
            this.btnDelete.BindingSource = null;
            this.btnDelete.BindingSourceMember = null;
            this.btnDelete.ImageIndex = 6;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Text = "&Delete";
            this.btnDelete.ToolTipText = "Delete";
            // 
            // btnFind
            // 
            this.btnFind.BindingSource = null;
            this.btnFind.BindingSourceMember = null;
            this.btnFind.ImageIndex = 9;
            this.btnFind.Name = "btnFind";
            this.btnFind.Text = "&Find";
            this.btnFind.ToolTipText = "Find";
            this.btnFind.Visible = false;
            // 
            // btnPrint
            // 
            this.btnPrint.BindingSource = null;
            this.btnPrint.BindingSourceMember = null;
            this.btnPrint.ImageIndex = 10;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Text = "&Print";
            this.btnPrint.ToolTipText = "Print";
            this.btnPrint.Visible = false;
            // 
            // btnClose
            // 
            this.btnClose.BindingSource = null;
            this.btnClose.BindingSourceMember = null;
            this.btnClose.ImageIndex = 5;
            this.btnClose.Name = "btnClose";
            this.btnClose.Text = "&Close";
            this.btnClose.ToolTipText = "Close";
            // 
            // btnEmail
            // 
            this.btnEmail.BindingSource = null;
            this.btnEmail.BindingSourceMember = null;
            this.btnEmail.ImageIndex = 8;
            this.btnEmail.Name = "btnEmail";
            this.btnEmail.Text = "E&mail";
            this.btnEmail.ToolTipText = "Email";
            this.btnEmail.Visible = false;
            // 
            // btnSave
            // 
            this.btnSave.BindingSource = null;
            this.btnSave.BindingSourceMember = null;
            this.btnSave.ImageIndex = 11;
            this.btnSave.Name = "btnSave";
            this.btnSave.Text = "&Save";
            this.btnSave.ToolTipText = "Save";
            this.btnSave.Visible = false;
            // 
            // btnUndo
            // 
            this.btnUndo.BindingSource = null;
            this.btnUndo.BindingSourceMember = null;
            this.btnUndo.ImageIndex = 12;
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Text = "&Undo";
            this.btnUndo.ToolTipText = "Undo";
            this.btnUndo.Visible = false;
            // 
            // IOTCommandToolBar
            // 
            this.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom));
            this.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.btnAdd,
            this.btnSave,
            this.btnEdit,
            this.btnUndo,
            this.btnDelete,
            this.btnFind,
            this.btnPrint,
            this.btnEmail,
            this.btnClose});
            this.Divider = false;
            this.Size = new System.Drawing.Size(600, 40);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.LayoutHandler);
            this.ResumeLayout(false);

		}

		#endregion Component Designer generated code

		/// <summary>
		/// Indicates if the pictures of the buttons will be hidden.
		/// </summary>
		[Browsable(true),
		Category("Appearance"),
		DefaultValue(false),
		Description("Hides the pictures on the buttons if set to true.")
		]
		public bool HidePictures
		{
			get
			{
				// True means every button has a usable picture. The loop stops at the first button
				// whose ImageIndex falls outside the image list, and the negated result is
				// returned.
				bool result = true;

				foreach (ToolBarButton button in Buttons)
				{
					result = result && (button.ImageIndex >= 0 && button.ImageIndex < ImageList.Images.Count);
					if (!result)
						break;
				}

				// With no buttons the loop never runs and this returns false.
				return !result;
			}
			set
			{
				if (value)
				{
					// ImageIndex -1 means no image for a ToolBarButton.
					foreach (ToolBarButton button in Buttons)
					{
						button.ImageIndex = -1;
					}
				}
				else
				{
					// These indexes match the ones InitializeComponent assigns, so hiding and then
					// showing the pictures restores the designer's layout.
					btnFirst.ImageIndex = 0;
					btnPrior.ImageIndex = 1;
					btnNext.ImageIndex = 2;
					btnLast.ImageIndex = 3;
					btnAdd.ImageIndex = 4;
					btnEdit.ImageIndex = 7;
					btnDelete.ImageIndex = 6;
					btnFind.ImageIndex = 9;
					btnPrint.ImageIndex = 10;
					btnClose.ImageIndex = 5;
					btnEmail.ImageIndex = 8;
					btnUndo.ImageIndex = 12;
					btnSave.ImageIndex = 11;
				}
			}
		}

		/// <summary>
		/// Indicates if the text of the buttons will be hidden.
		/// </summary>
		[Browsable(true),
		Category("Appearance"),
		DefaultValue(false),
		Description("Hides the text of the buttons if set to true.")
		]
		public bool HideText
		{
			get
			{
				// Any button whose text is empty or only blanks makes the getter report true.
				bool result = true;

				foreach (ToolBarButton button in Buttons)
				{
					result = result && !button.Text.Trim().Equals("");
					if (!result)
						break;
				}

				return !result;
			}
			set
			{
				if (value)
				{
					foreach (ToolBarButton button in Buttons)
					{
						button.Text = "";
					}
				}
				else
				{
					// The & in each caption marks the access-key letter, so the restored texts
					// keep their keyboard shortcuts.
					btnFirst.Text = "F&irst";
					btnPrior.Text = "P&revious";
					btnNext.Text = "&Next";
					btnLast.Text = "&Last";
					btnAdd.Text = "&Add";
					btnEdit.Text = "&Edit";
					btnDelete.Text = "&Delete";
					btnFind.Text = "&Find";
					btnPrint.Text = "&Print";
					btnClose.Text = "&Close";
					btnEmail.Text = "E&mail";
					btnUndo.Text = "&Undo";
					btnSave.Text = "&Save";
				}
			}
		}

		/// <summary>
		/// Reads true as soon as any one of the four navigation buttons is hidden, while the setter
		/// always shows or hides all four together.
		/// </summary>
		[Browsable(true),
		Category("Appearance"),
		DefaultValue(false),
		Description("Hides the first, previous, next, and last buttons.")
		]
		public bool HideNavigationButtons
		{
			get
			{
				return  !btnFirst.Visible || !btnPrior.Visible || !btnNext.Visible || !btnLast.Visible;
			}
			set
			{
				btnNext.Visible = btnLast.Visible = btnPrior.Visible = btnFirst.Visible = !value;
			}
		}

		[Browsable(true),
		Category("Layout"),
		DefaultValue(true),
		Description("Indicates if the command buttons should be centered on the form when not docked.")
		]
		public bool AutoCenter
		{
			// Read only by LayoutHandler, so a new value takes effect at the next layout pass.
			get { return _autoCenter; }
			set { _autoCenter = value; }
		}

		[Browsable(true),
		Category("Layout"),
		DefaultValue(true),
		Description("Indicates if the command buttons should be sized to the minimum amount for a single row.")
		]
		public bool SingleRowAutoSize
		{
			// Also controls Wrappable in LayoutHandler, so a bar sized to one row never wraps its
			// buttons.
			get { return _autoSize; }
			set { _autoSize = value; }
		}


		/// <summary>
		/// Indicates if the user has initiated an add operation.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool isAdding
		{
			get { return _isAdding; }
			set
			{
				// Nothing runs unless the value changes, so setting the same value twice does not
				// walk the form again.
				if (_isAdding != value)
				{
					_isAdding = value;
					if (ParentForm != null)
					{
						// The mode change is applied in this order: controls are locked or
						// unlocked, the navigation buttons are re-enabled from the current
						// position, and then the Navigation event repaints the form.
						enableControls(ParentForm, isAddingOrEditing);
						positionChangedEvent(this, (new System.EventArgs()));
						Navigation(this, new NavigationEventArgs());
					}
				}
			}
		}

		/// <summary>
		/// Indicates if the user has initiated an edit operation.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool isEditing
		{
			// With AlwaysEditing on this reads true whatever the stored flag holds.
			get { return _isEditing || _alwaysEditing; }
			set
			{
				if (_isEditing != value)
				{
					// Stores value OR AlwaysEditing, so while AlwaysEditing is on, the stored flag
					// cannot be cleared through this setter.
					_isEditing = value || _alwaysEditing;

					if (ParentForm != null)
					{
						enableControls(ParentForm, isAddingOrEditing);
						positionChangedEvent(this, (new System.EventArgs()));
						Navigation(this, new NavigationEventArgs());
					}
				}
			}
		}

		/// <summary>
		/// Indicates if the user has initiated an add or an edit operation.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool isAddingOrEditing
		{
			get
			{
				// With AlwaysEditing on this is always true, since isEditing is.
				return isAdding || isEditing;
			}
		}

		/// <summary>
		/// Indicates if records are always editable.
		/// </summary>
		[System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.DefaultValue(false),
		System.ComponentModel.Description("Indicates if records should be editable at all times.")
		]
		public bool AlwaysEditing
		{
			get { return _alwaysEditing; }
			// Re-runs setDefaults, which rebuilds the button order, refills the control lists and
			// reassigns every default event handler, replacing any handlers attached earlier.
			set { _alwaysEditing = value; setDefaults(); }
		}

		/// <summary>
		/// Indicates the control to use as the email address when sending an email.
		/// </summary>
		[System.ComponentModel.Browsable(false),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.DefaultValue(null),
		System.ComponentModel.Description("The control whose text property will be used as the email address for sending emails.")
		]
		public Control EmailControl
		{
			get { return _emailControl; }
			set { _emailControl = value; }
		}

		/// <summary>
		/// Indicates the control types to be ignored when initiating an add or an edit operation.
		/// </summary>
		[System.ComponentModel.Browsable(false),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.Description("Collection of the controls to be shown when switching to edit mode."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<object> IgnoredTypes
		{
			// Types are compared with the exact runtime type of each control, so a subclass of a
			// listed type is treated as a normal input unless it is listed too.
			get { return _ignoredTypes; }
			set { _ignoredTypes = value; }
		}

		/// <summary>
		/// Indicates the controls to be ignored when initiating an add or an edit operation.
		/// </summary>
		[System.ComponentModel.Browsable(false),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.Description("Collection of the controls to be shown when switching to edit mode."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<object> IgnoredControls
		{
			// Controls here are never enabled or disabled by enableControls, but the hidden and
			// shown lists still apply to them, and their child controls are still walked.
			get { return _ignoredControls; }
			set { _ignoredControls = value; }
		}

		/// <summary>
		/// Indicates the controls to be disabled when initiating an add or an edit operation.
		/// </summary>
		[System.ComponentModel.Browsable(false),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.Description("Collection of the controls to be shown when switching to edit mode."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<object> DisabledOnEdit
		{
			// A TextBox here is made read-only while editing instead of disabled; any other
			// control is disabled.
			get { return _disabledOnEdit; }
			set { _disabledOnEdit = value; }
		}

		/// <summary>
		/// Indicates the controls to be hidden when initiating an add or an edit operation.
		/// </summary>
		[System.ComponentModel.Browsable(false),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.Description("Collection of the controls to be shown when switching to edit mode."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<object> HiddenOnEdit
		{
			// HiddenOnEdit is checked before ShownOnEdit, so a control in both lists is hidden
			// during edits.
			get { return _hiddenOnEdit; }
			set { _hiddenOnEdit = value; }
		}

		/// <summary>
		/// Indicates the controls to be shown when initiating an add or an edit operation.
		/// </summary>
		[System.ComponentModel.Browsable(false),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.Description("Collection of the controls to be shown when switching to edit mode."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<object> ShownOnEdit
		{
			get { return _shownOnEdit; }
			set { _shownOnEdit = value; }
		}

		/// <summary>
		/// Indicates if the user is asked to confirm a deletion.
		/// </summary>
		[System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.DefaultValue(true),
		System.ComponentModel.Description("Indicates if confirmation is required for deleting a record.")
		]
		public bool ConfirmDelete
		{
			get { return _confirmDelete; }
			set { _confirmDelete = value; }
		}

		/// <summary>
		/// Indicates if the user is asked to confirm undoing changes.
		/// </summary>
		[System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.DefaultValue(true),
		System.ComponentModel.Description("Indicates if confirmation is required for undo changes.")
		]
		public bool ConfirmUndo
		{
			get { return _confirmUndo; }
			set { _confirmUndo = value; }
		}

		/// <summary>
		/// Indicates the message to be shown when confirming deletion.
		/// </summary>
		[System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.DefaultValue("Are you sure you want to delete this record?"),
		System.ComponentModel.Description("Text for the messagebox when confirming deletion.")
		]
		public string DeleteConfirmationMessage
		{
			get { return _deleteConfirmMessage; }
			set { _deleteConfirmMessage = value; }
		}

		/// <summary>
		/// Indicates the caption for the messagebox when confirming deletion.
		/// </summary>
		[System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.DefaultValue("Confirm"),
		System.ComponentModel.Description("Caption for the messagebox when confirming deletion.")
		]
		public string DeleteConfirmationCaption
		{
			get { return _deleteConfirmCaption; }
			set { _deleteConfirmCaption = value; }
		}

		/// <summary>
		/// Indicates the message to be shown when confirming undoing of changes.
		/// </summary>
		[System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.DefaultValue("Are you sure you want to undo changes to this record?"),
		System.ComponentModel.Description("Text for the messagebox when confirming undoing of changes.")
		]
		public string UndoConfirmationMessage
		{
			get { return _undoConfirmMessage; }
			set { _undoConfirmMessage = value; }
		}

		/// <summary>
		/// Indicates the caption for the messagebox when confirming undoing of changes.
		/// </summary>
		[System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Behavior"),
		System.ComponentModel.DefaultValue("Confirm"),
		System.ComponentModel.Description("Caption for the messagebox when confirming undoing of changes.")
		]
		public string UndoConfirmationCaption
		{
			get { return _undoConfirmCaption; }
			set { _undoConfirmCaption = value; }
		}

		#region Events
		/// <summary>
		/// Since these events are declared here, setDefaultEventHandlers can replace their
		/// subscribers by assignment; code outside the class can only add handlers, which then run
		/// after the defaults.
		/// </summary>
		public event BeforeAddRecordHandler BeforeAddRecord;

		public event AddRecordHandler AddRecord;

		public event AfterAddRecordHandler AfterAddRecord;

		public event BeforeEditRecordHandler BeforeEditRecord;

		public event EditRecordHandler EditRecord;

		public event AfterEditRecordHandler AfterEditRecord;

		public event BeforeDeleteRecordHandler BeforeDeleteRecord;

		public event DeleteRecordHandler DeleteRecord;

		public event AfterDeleteRecordHandler AfterDeleteRecord;

		public event BeforeNavigationHandler BeforeNavigation;

		/// <summary>
		/// Also raised with default arguments by the isAdding and isEditing setters, and with Any
		/// after a completed button chain.
		/// </summary>
		public event NavigationHandler Navigation;

		public event AfterNavigationHandler AfterNavigation;

		public event BeforeFindRecordHandler BeforeFindRecord;

		public event FindRecordHandler FindRecord;

		public event AfterFindRecordHandler AfterFindRecord;

		public event BeforePrintHandler BeforePrint;

		public event PrintHandler Print;

		public event AfterPrintHandler AfterPrint;

		public event BeforeCloseFormHandler BeforeCloseForm;

		public event CloseFormHandler CloseForm;

		public event BeforeSendEmailHandler BeforeSendEmail;

		public event SendEmailHandler SendEmail;

		public event AfterSendEmailHandler AfterSendEmail;

		public event BeforeUndoRecordHandler BeforeUndoRecord;

		public event UndoRecordHandler UndoRecord;

		public event AfterUndoRecordHandler AfterUndoRecord;

		public event BeforeSaveRecordHandler BeforeSaveRecord;

		public event SaveRecordHandler SaveRecord;

		public event AfterSaveRecordHandler AfterSaveRecord;

		/// <summary>
		/// Raised from PositionChanged after the button states are updated; unlike the other events
		/// it has no default handler.
		/// </summary>
		public event System.EventHandler<System.EventArgs> CurrentPositionChanged;
		#endregion Events
		/// <summary>
		/// Changing the business object moves every data hook to the new object, and the order of
		/// the steps matters.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public mmBusinessObject PrimaryBusinessObject
		{
			get { return _primaryBusinessObject; }
			set
			{
				// Detaching happens before the field is replaced, because FormBindingContext is
				// derived from the current object and would otherwise return the new object's
				// binding manager.
				if (PrimaryBusinessObject != null)
				{
					PrimaryBusinessObject.StateChange -= stateChangedEvent;
				}
				if (FormBindingContext != null)
				{
					FormBindingContext.PositionChanged -= positionChangedEvent;
					FormBindingContext.CurrentChanged -= bindListChangedEvent;
					// Reading Current throws IndexOutOfRangeException when the binding manager has
					// no rows; the list hook was then never attached, so there is nothing to
					// remove.
					try
					{
						((DataRowView)FormBindingContext.Current).DataView.ListChanged -= listChangedEvent;
					}
					catch (IndexOutOfRangeException)
					{

					}
				}
				_primaryBusinessObject = value;
				// Null leaves the toolbar detached, and FormBindingContext returns null from then
				// on.
				if (value != null)
				{
					FormBindingContext.PositionChanged += positionChangedEvent;
					// Locks or unlocks the form and sets the navigation buttons for the new data
					// straight away, without waiting for a position change.
					enableControls(ParentForm, isAddingOrEditing);
					positionChangedEvent(this, (new System.EventArgs()));
					PrimaryBusinessObject.StateChange += stateChangedEvent;
					// The list hook needs a current row to find its DataView. With an empty table
					// the catch defers it through CurrentChanged until
					// FormBindingContext_CurrentChanged finds a row.
					try
					{
						((DataRowView)FormBindingContext.Current).DataView.ListChanged += listChangedEvent;
					}
					catch (IndexOutOfRangeException)
					{
						bindListChangedEvent = new EventHandler(FormBindingContext_CurrentChanged);
						FormBindingContext.CurrentChanged += bindListChangedEvent;
					}
				}
			}
		}

		/// <summary>
		/// Returns the parent form.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		protected System.Windows.Forms.Form ParentForm
		{
			get { return _parentForm; }
			set { _parentForm = value; }
		}
		/// <summary>
		/// Set only in the constructor here, and null in design mode.
		/// </summary>
		private System.Windows.Forms.Form _parentForm = null;

		/// <summary>
		/// Returns the binding manager of the ParentForm for the primary business object, if appropriate.
		/// </summary>
		protected BindingManagerBase FormBindingContext
		{
			get
			{
				BindingManagerBase result = null;

				if (ParentForm != null && PrimaryBusinessObject != null)
				{
					// The form's BindingContext hands back the same manager for the same data set
					// and table name, so position changes here move the form's bound controls too.
					// A new lookup is made on every access.
					result = ParentForm.BindingContext[PrimaryBusinessObject.GetCurrentDataSet(), PrimaryBusinessObject.CurrentTableName];
				}

				return result;
			}
		}

		/// <summary>
		/// Runs the sequence of events belonging to the clicked button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void ButtonClickHandler(object sender, ToolBarButtonClickEventArgs e)
		{
			// Without a parent form none of the chains run, because the default handlers act on
			// the form's binding manager.
			if (ParentForm == null)
				return;

			ToolBarButton clicked = e.Button;
			System.EventArgs args = new System.EventArgs();
			bool completed = false;

			if (clicked == btnAdd)
			{
				// The && short-circuits: if BeforeAddRecord returns false, neither AddRecord nor
				// AfterAddRecord runs, and completed stays false.
				completed = BeforeAddRecord(this, args) && AddRecord(this, args) && AfterAddRecord(this, args);
			}
			else if (clicked == btnClose)
			{
				// A false BeforeCloseForm keeps the form open.
				if (BeforeCloseForm(this, args))
					CloseForm(this, args);
			}
			else if (clicked == btnDelete)
			{
				completed = BeforeDeleteRecord(this, args) && DeleteRecord(this, args) && AfterDeleteRecord(this, args);
			}
			else if (clicked == btnEdit)
			{
				completed = BeforeEditRecord(this, args) && EditRecord(this, args) && AfterEditRecord(this, args);
			}
			else if (clicked == btnEmail)
			{
				completed = BeforeSendEmail(this, args) && SendEmail(this, args) && AfterSendEmail(this, args);
			}
			else if (clicked == btnFind)
			{
				completed = BeforeFindRecord(this, args) && FindRecord(this, args) && AfterFindRecord(this, args);
			}
			else if (clicked == btnFirst)
			{
				// Navigation buttons go through HandleNavigation, which runs its own follow-up
				// refresh, so they leave completed false.
				HandleNavigation(mmNavigate.First);
			}
			else if (clicked == btnLast)
			{
				HandleNavigation(mmNavigate.Last);
			}
			else if (clicked == btnNext)
			{
				HandleNavigation(mmNavigate.Next);
			}
			else if (clicked == btnPrint)
			{
				completed = BeforePrint(this, args) && Print(this, args) && AfterPrint(this, args);
			}
			else if (clicked == btnPrior)
			{
				HandleNavigation(mmNavigate.Prior);
			}
			else if (clicked == btnSave)
			{
				completed = BeforeSaveRecord(this, args) && SaveRecord(this, args) && AfterSaveRecord(this, args);
			}
			else if (clicked == btnUndo)
			{
				completed = BeforeUndoRecord(this, args) && UndoRecord(this, args) && AfterUndoRecord(this, args);
			}

			// A fully completed chain is followed by an Any navigation, which repaints the form
			// and re-runs the toolbar layout.
			if (completed)
			{
				Navigation(this, new NavigationEventArgs(mmNavigate.Any));
			}

			// The refresh below runs after every click, whether or not the chain completed.
			ImmBusinessForm businessForm = ParentForm as ImmBusinessForm;
			if (businessForm != null)
			{
				businessForm.NavigateData(mmNavigate.Refresh);
			}
		}

		/// <summary>
		/// Notified if the list has changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void ListChanged(object sender, ListChangedEventArgs e)
		{
			// While adding, each list change that reports a different NewIndex moves the current
			// row there. Because defaultAddRecord sets isAdding before NewRow, the new row becomes
			// current even when the view sorts it away from the end; a row placed at index 3 while
			// position is 0 moves the position to 3.
			if (FormBindingContext != null && isAdding && FormBindingContext.Position != e.NewIndex)
			{
				FormBindingContext.Position = e.NewIndex;
			}
		}

		/// <summary>
		/// Notified if the FormBindingContext has changed from null to an actual value.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FormBindingContext_CurrentChanged(object sender, EventArgs e)
		{
			// Acts only once the table has a row. It then hooks the view and detaches itself, so
			// it runs at most once per deferral.
			if (FormBindingContext.Count > 0)
			{
				((DataRowView)FormBindingContext.Current).DataView.ListChanged += listChangedEvent;
				FormBindingContext.CurrentChanged -= bindListChangedEvent;
			}
		}

		/// <summary>
		/// Notifies if the bizobj state has changed to record loaded so that the ParentForm
		/// can bind its proper handler. This is a kluge.
		/// </summary>
		/// <param name="bizObj"></param>
		/// <param name="e"></param>
		private void PrimaryBusinessObject_StateChange(mmBaseBusinessObject bizObj, mmBusinessStateChangeEventArgs e)
		{
			// Only a newly added row re-hooks the view, so a view that was empty when the object
			// was assigned still gets its list handler.
			if (e.State == mmBusinessState.NewRowAdded)
			{
				try
				{
					// Detached first, so a view that is already hooked is not hooked twice.
					((DataRowView)FormBindingContext.Current).DataView.ListChanged -= listChangedEvent;
					((DataRowView)FormBindingContext.Current).DataView.ListChanged += listChangedEvent;
				}
				catch (IndexOutOfRangeException)
				{
					// With no current row yet, hooking is deferred in the same way as in the
					// PrimaryBusinessObject setter.
					bindListChangedEvent = new EventHandler(FormBindingContext_CurrentChanged);
					FormBindingContext.CurrentChanged += bindListChangedEvent;
				}
			}
		}

		/// <summary>
		/// Establishes the default settings for the form.
		/// </summary>
		protected virtual void setDefaults()
		{
			// Must run first, because setDefaultIgnoredControls walks Buttons and would otherwise
			// miss the navigation buttons.
			setButtonsInOrder();

			setDefaultIgnoredControls();
			setDefaultDisabledOnEdit();
			setDefaultHiddenOnEdit();
			setDefaultShownOnEdit();
			setDefaultIgnoredTypes();

			// In always-editing mode Add, Undo and Save stay visible from the start instead of
			// appearing only after Add or Edit is clicked.
			if (AlwaysEditing)
			{
				btnAdd.Visible = btnUndo.Visible = btnSave.Visible = true;
			}

			// Runs last and assigns every event with =, so each chain has a handler and
			// ButtonClickHandler can invoke them without null checks.
			setDefaultEventHandlers();
		}

		/// <summary>
		/// Adds the default controls to the controls to be ignored when edit is initiated..
		/// </summary>
		protected virtual void setDefaultIgnoredControls()
		{
			// Each call appends, so re-running setDefaults adds the same entries again; Contains
			// gives the same answer either way.
			IgnoredControls.Add(this);
			// All buttons are ignored, so the ToolBar branch of enableControls changes Enabled
			// only for buttons that are in DisabledOnEdit.
			foreach (ToolBarButton button in Buttons)
			{
				IgnoredControls.Add(button);
			}
		}

		/// <summary>
		/// Adds the default controls to the disabled controls when edit is initiated..
		/// </summary>
		protected virtual void setDefaultDisabledOnEdit()
		{
			// In always-editing mode nothing is locked during edits, so navigation and Delete stay
			// usable.
			if (AlwaysEditing)
			{
				DisabledOnEdit.Clear();
			}
			else
			{
				// These six buttons are disabled while adding or editing and enabled again in
				// viewing mode.
				DisabledOnEdit.Add(btnDelete);
				DisabledOnEdit.Add(btnFind);
				DisabledOnEdit.Add(btnFirst);
				DisabledOnEdit.Add(btnLast);
				DisabledOnEdit.Add(btnNext);
				DisabledOnEdit.Add(btnPrior);
			}
		}

		/// <summary>
		/// Adds the default controls to the hidden controls when edit is initiated.
		/// </summary>
		protected virtual void setDefaultHiddenOnEdit()
		{
			if (AlwaysEditing)
			{
				// List.Remove drops only the first matching entry.
				HiddenOnEdit.Remove(btnAdd);
			}
			else
			{
				HiddenOnEdit.Add(btnAdd);
			}
			// Edit is hidden during both modes, so it cannot be clicked again while a record is
			// open.
			HiddenOnEdit.Add(btnEdit);
		}

		/// <summary>
		/// Adds the default controls to the shown controls when edit is initiated.
		/// </summary>
		protected virtual void setDefaultShownOnEdit()
		{
			// Save and Undo appear only while adding or editing, unless setDefaults has already
			// made them visible for AlwaysEditing.
			ShownOnEdit.Add(btnSave);
			ShownOnEdit.Add(btnUndo);
		}

		protected virtual void setDefaultIgnoredTypes()
		{
			// Containers, labels, grids, scroll bars and splitters keep their Enabled state during
			// mode changes, while their child controls are still walked.
			IgnoredTypes.Add(typeof(TabControl));
			IgnoredTypes.Add(typeof(IOTTabControl));
			IgnoredTypes.Add(typeof(TabPage));
			IgnoredTypes.Add(typeof(IOTLabel));
			IgnoredTypes.Add(typeof(IOTLinkLabel));
			IgnoredTypes.Add(typeof(Label));
			IgnoredTypes.Add(typeof(LinkLabel));
			IgnoredTypes.Add(typeof(DataGrid));
			IgnoredTypes.Add(typeof(IOTDataGrid));
			IgnoredTypes.Add(typeof(VScrollBar));
			IgnoredTypes.Add(typeof(IOTVScrollBar));
			IgnoredTypes.Add(typeof(HScrollBar));
			IgnoredTypes.Add(typeof(IOTHScrollBar));
			IgnoredTypes.Add(typeof(Splitter));
			IgnoredTypes.Add(typeof(IOTSplitter));
			IgnoredTypes.Add(typeof(Panel));
			IgnoredTypes.Add(typeof(IOTPanel));
			IgnoredTypes.Add(typeof(FlowLayoutPanel));
			IgnoredTypes.Add(typeof(IOTFlowLayoutPanel));
			IgnoredTypes.Add(typeof(TableLayoutPanel));
			IgnoredTypes.Add(typeof(IOTTableLayoutPanel));
		}

		/// <summary>
		/// Adds the default EventHandlers for each button.
		/// </summary>
		protected virtual void setDefaultEventHandlers()
		{
			// Assignment replaces any handlers already attached, so forms must add their own
			// handlers after this runs, including after every AlwaysEditing change.
			BeforeAddRecord = new BeforeAddRecordHandler(defaultBeforeAddRecord);
			AddRecord = new AddRecordHandler(defaultAddRecord);
			AfterAddRecord = new AfterAddRecordHandler(defaultAfterAddRecord);

			BeforeEditRecord = new BeforeEditRecordHandler(defaultBeforeEditRecord);
			EditRecord = new EditRecordHandler(defaultEditRecord);
			AfterEditRecord = new AfterEditRecordHandler(defaultAfterEditRecord);

			BeforeDeleteRecord = new BeforeDeleteRecordHandler(defaultBeforeDeleteRecord);
			DeleteRecord = new DeleteRecordHandler(defaultDeleteRecord);
			AfterDeleteRecord = new AfterDeleteRecordHandler(defaultAfterDeleteRecord);

			BeforeNavigation = new BeforeNavigationHandler(defaultBeforeNavigation);
			Navigation = new NavigationHandler(defaultNavigation);
			AfterNavigation = new AfterNavigationHandler(defaultAfterNavigation);

			BeforeFindRecord = new BeforeFindRecordHandler(defaultBeforeFindRecord);
			FindRecord = new FindRecordHandler(defaultFindRecord);
			AfterFindRecord = new AfterFindRecordHandler(defaultAfterFindRecord);

			BeforePrint = new BeforePrintHandler(defaultBeforePrint);
			Print = new PrintHandler(defaultPrint);
			AfterPrint = new AfterPrintHandler(defaultAfterPrint);

			BeforeCloseForm = new BeforeCloseFormHandler(defaultBeforeCloseForm);
			CloseForm = new CloseFormHandler(defaultCloseForm);

			BeforeSendEmail = new BeforeSendEmailHandler(defaultBeforeSendEmail);
			SendEmail = new SendEmailHandler(defaultSendEmail);
			AfterSendEmail = new AfterSendEmailHandler(defaultAfterSendEmail);

			BeforeUndoRecord = new BeforeUndoRecordHandler(defaultBeforeUndoRecord);
			UndoRecord = new UndoRecordHandler(defaultUndoRecord);
			AfterUndoRecord = new AfterUndoRecordHandler(defaultAfterUndoRecord);

			BeforeSaveRecord = new BeforeSaveRecordHandler(defaultBeforeSaveRecord);
			SaveRecord = new SaveRecordHandler(defaultSaveRecord);
			AfterSaveRecord = new AfterSaveRecordHandler(defaultAfterSaveRecord);
		}

		/// <summary>
		/// Sizes and centers the toolbar when it is laid out and not docked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LayoutHandler(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			int toolbarHeight = 0;
			int toolbarWidth = 0;
			int toolbarLeft = 0;
			BoundsSpecified flags = BoundsSpecified.None;

			// A docked bar takes its bounds from the dock, so sizing and centering apply only when
			// undocked.
			if (Dock == DockStyle.None)
			{
				// Calculate toolbarHeight, toolbarWidth
				foreach (ToolBarButton button in Buttons)
				{
					// Height is the tallest button plus its top offset taken twice, giving equal
					// space above and below; width is the sum of the button widths.
					toolbarHeight = System.Math.Max(toolbarHeight, (button.Rectangle.Height + button.Rectangle.Top * 2));
					toolbarWidth += button.Rectangle.Width;
				}
				// Centers on the parent: with a parent 800 wide and buttons totalling 520, the
				// left edge is 400 - 260 = 140. Without SingleRowAutoSize the current Width is
				// centered instead.
				toolbarLeft = (Parent == null) ? Left : (Parent.Width / 2) - (SingleRowAutoSize ? toolbarWidth : Width) / 2;

				// SetBounds applies only the coordinates named in flags, so with both options off
				// nothing moves, and Top is never changed.
				flags = (BoundsSpecified)(
					  (AutoCenter ? (int)BoundsSpecified.X : 0)
					| (SingleRowAutoSize ? (int)BoundsSpecified.Width | (int)BoundsSpecified.Height : 0)
					);

				// A bar sized to one row of its buttons must not wrap them onto a second.
				Wrappable = !SingleRowAutoSize;
				this.SetBounds(toolbarLeft, Top, toolbarWidth, toolbarHeight, flags);
			}
		}

		/// <summary>
		/// Enables the controls for the given Control and its descendents.
		/// </summary>
		/// <param name="parentControl">Control</param>
		public void enableControls(Control parentControl, bool enabled)
		{
			// Here enabled means add or edit mode is on; the method walks the form recursively,
			// and a null control does nothing.
			if (parentControl != null)
			{
				// Layout is suspended for the walk so the many Enabled and Visible changes are
				// laid out once at the end.
				parentControl.SuspendLayout();
				foreach (Control control in parentControl.Controls)
				{
					if (control != null)
					{
						if (DisabledOnEdit.Contains(control))
						{
							// A TextBox is locked with ReadOnly so its text stays readable instead
							// of greyed out.
							if (control is TextBox)
							{
								((TextBox)control).ReadOnly = enabled;
							}
							else
							{
								control.Enabled = !enabled;
							}
						}
						else if (!IgnoredControls.Contains(control) && !IgnoredTypes.Contains(control.GetType()))
						{
							if (control is TextBox)
							{
								((TextBox)control).ReadOnly = !enabled;
							}
							// This is here to handle mmPanel, etc., since we don't want edit to modify the panel itself
							else
							{
								control.Enabled = enabled;
							}
						}
						
						// Visibility is handled separately from enabling, so ignored controls can
						// still be hidden or shown.
						if (HiddenOnEdit.Contains(control))
						{
							control.Visible = !enabled;
						}
						else if (ShownOnEdit.Contains(control))
						{
							control.Visible = enabled;
						}

						// Recursion runs for ignored containers too, which is how fields inside a
						// panel or tab page are toggled while the panel itself is not.
						if (control.Controls.Count > 0)
						{
							enableControls(control, enabled);
						}

						// Every toolbar met in the walk, including this one, is forced visible and
						// enabled, and its buttons are set one by one: with edit on, Delete, Find
						// and navigation are disabled, Add and Edit hidden, and Save and Undo
						// shown.
						if (control is ToolBar)
						{
							control.Visible = true;
							ToolBar toolBar = (ToolBar)control;
							toolBar.Enabled = true;
							foreach (ToolBarButton button in toolBar.Buttons)
							{
								if (_disabledOnEdit.Contains(button))
								{
									button.Enabled = !enabled;
								}
								else if (!_ignoredControls.Contains(button))
								{
									button.Enabled = enabled;
								}

								if (_hiddenOnEdit.Contains(button))
								{
									button.Visible = !enabled;
								}
								else if (_shownOnEdit.Contains(button))
								{
									button.Visible = enabled;
								}
							}
						}
					}
				}
				parentControl.ResumeLayout();
			}
		}

		#region Default event handler methods

		public bool defaultBeforeAddRecord(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultAddRecord(object source, System.EventArgs e)
		{
			// Save is enabled and isAdding set before NewRow, so the form is unlocked and
			// ListChanged moves to the new row as it appears.
			btnSave.Enabled = true;
			isAdding = true;
			// Success means NewRow returned a row; defaultValues() supplies its initial values.
			return PrimaryBusinessObject.NewRow(defaultValues()) != null;
		}

		public bool defaultAfterAddRecord(object source, System.EventArgs e)
		{
			return true;
		}

		/// <summary>
		/// Default source for new-row values; returns null so NewRow gets no values.
		/// </summary>
		public object defaultDefaultValues()
		{
			return null;
		}

		public bool defaultBeforeEditRecord(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultEditRecord(object source, System.EventArgs e)
		{
			// Setting the flag unlocks the form through the isEditing setter; no data is touched.
			isEditing = true;
			return true;
		}

		public bool defaultAfterEditRecord(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultBeforeDeleteRecord(object source, System.EventArgs e)
		{
			DialogResult result = DialogResult.Yes;
			// With ConfirmDelete off the delete goes ahead without a prompt and the stored answer
			// is left unchanged.
			if (ConfirmDelete)
			{
				result = MessageBox.Show(DeleteConfirmationMessage, DeleteConfirmationCaption,
					 MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				_ConfirmDeleteRecord = result;
			}
			return (result == DialogResult.Yes);
		}

		public bool defaultDeleteRecord(object source, System.EventArgs e)
		{
			bool result;
			try
			{
				// Deletes the row view the binding manager currently points at; a SqlException is
				// shown to the user and reported as a failed delete.
				result = PrimaryBusinessObject.Delete((DataRowView)FormBindingContext.Current);
			}
			catch (System.Data.SqlClient.SqlException ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				result = false;
			}
			// SaveDataSet runs whether or not the delete succeeded, and the form's mode is
			// reapplied afterwards.
			PrimaryBusinessObject.SaveDataSet();
			enableControls(ParentForm, isAddingOrEditing);
			return result;
		}

		public bool defaultAfterDeleteRecord(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultBeforeNavigation(object source, System.EventArgs e)
		{
			return true;
		}
		public bool defaultNavigation(object source, NavigationEventArgs e)
		{
			// With no business object this returns false, which stops HandleNavigation's chain.
			bool result = false;
			if (PrimaryBusinessObject != null)
			{
				int currentPosition;
				switch (e.Position)
				{
					// Refresh and Any do not move the row; they repaint the form and re-run the
					// toolbar layout.
					case mmNavigate.Refresh:
					case mmNavigate.Any:
						currentPosition = FormBindingContext.Position;
						ParentForm.Refresh();
						LayoutHandler(this,new LayoutEventArgs(this, ""));
						break;
					case mmNavigate.First:
						currentPosition = 0;
						FormBindingContext.Position = 0;
						break;
					case mmNavigate.Prior:
						// currentPosition is the expected end position, and the result is true
						// only if the binding manager ends there. At position 0 Prior expects 0,
						// so the request to go to -1 counts as a success only when the manager
						// stays at 0.
						currentPosition = System.Math.Max(FormBindingContext.Position - 1, 0);
						FormBindingContext.Position--;
						break;
					case mmNavigate.Next:
						// With 5 rows at position 4, Next expects min(5, 4) = 4.
						currentPosition = System.Math.Min(FormBindingContext.Position + 1, FormBindingContext.Count - 1);
						FormBindingContext.Position++;
						break;
					case mmNavigate.Last:
						// With no rows Last expects -1.
						currentPosition = FormBindingContext.Count - 1;
						FormBindingContext.Position = FormBindingContext.Count - 1;
						break;
					default:
						currentPosition = FormBindingContext.Position;
						break;
				}
				// The navigation buttons are re-enabled for the new position before the result is
				// computed.
				positionChangedEvent(source, new System.EventArgs());
				result = (currentPosition == FormBindingContext.Position);
			}
			return result;
		}

		public bool defaultAfterNavigation(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultBeforeFindRecord(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultFindRecord(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultAfterFindRecord(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultBeforePrint(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultPrint(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultAfterPrint(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultBeforeCloseForm(object source, System.EventArgs e)
		{
			return true;
		}

		public void defaultCloseForm(object source, System.EventArgs e)
		{
			if (ParentForm != null)
				ParentForm.Close();
		}

		public bool defaultBeforeSendEmail(object source, System.EventArgs e)
		{
			return true;
		}

		/// <summary>
		/// Builds a mailto: URI from EmailControl's text and starts it as a process, so the
		/// system's mail handler opens a message to that address.
		/// </summary>
		public bool defaultSendEmail(object source, System.EventArgs e)
		{
			Process p = new Process();
			p.StartInfo.FileName = "mailto:" + EmailControl.Text;
			p.Start();
			return true;
		}

		public bool defaultAfterSendEmail(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultBeforeUndoRecord(object source, System.EventArgs e)
		{
			DialogResult result = DialogResult.Yes;
			if (FormBindingContext != null)
			{
				// Ending the current edit first pushes values still held in bound controls into
				// the data set, so HasChanges below sees them.
				FormBindingContext.EndCurrentEdit();
			}
			// The prompt appears only when ConfirmUndo is on and the data set has changes; with
			// nothing to undo this returns true without asking.
			if (PrimaryBusinessObject != null && ConfirmUndo && PrimaryBusinessObject.GetCurrentDataSet().HasChanges())
			{
				result = MessageBox.Show(UndoConfirmationMessage, UndoConfirmationCaption,
					 MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			}

			return (result == DialogResult.Yes);
		}

		public bool defaultUndoRecord(object source, System.EventArgs e)
		{
			mmBusinessForm businessForm = ParentForm as mmBusinessForm;
			if (FormBindingContext != null)
			{
				// Pending control edits are discarded before the rows are cancelled.
				FormBindingContext.CancelCurrentEdit();
			}
			if (PrimaryBusinessObject != null)
			{
				// A business form gets to run its own cancel; otherwise the business object's
				// changes are cancelled directly.
				if (businessForm == null)
				{
					PrimaryBusinessObject.Cancel();
				}
				else
				{
					businessForm.Cancel();
				}
			}
			// isEditing is cleared first, then isAdding; each setter that sees a change reapplies
			// the form's mode.
			isAdding = isEditing = false;
			return true;
		}

		public bool defaultAfterUndoRecord(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultBeforeSaveRecord(object source, System.EventArgs e)
		{
			// Moving focus to the toolbar takes it from the control being edited, so that
			// control's validation and binding update run before the save.
			Focus();
			return true;
		}

		public bool defaultSaveRecord(object source, System.EventArgs e)
		{
			mmSaveDataResult result;
			mmBusinessForm businessForm = ParentForm as mmBusinessForm;
			if (FormBindingContext != null)
			{
				// Commits the current row's pending edits from the bound controls before saving.
				FormBindingContext.EndCurrentEdit();
			}
			if (PrimaryBusinessObject == null)
			{
				// With no business object there is nothing to save, and the save counts as a
				// success.
				result = mmSaveDataResult.Success;
			}
			else if (businessForm == null)
			{
				result = PrimaryBusinessObject.SaveDataSet();
			}
			else
			{
				result = businessForm.Save(PrimaryBusinessObject);
			}
			// A failed save leaves the toolbar in its add or edit mode so the user can correct the
			// record. Only a Success result returns it to viewing mode.
			if (result == mmSaveDataResult.Success)
				isAdding = isEditing = false;
			return (result == mmSaveDataResult.Success);
		}

		public bool defaultAfterSaveRecord(object source, System.EventArgs e)
		{
			return true;
		}
		#endregion Default event handler methods

		/// <summary>
		/// Defines the default ordering for the buttons. Should be overriden if other buttons are to be used.
		/// </summary>
		protected virtual void setButtonsInOrder()
		{
			// The designer added the buttons in a different order and without the navigation
			// buttons. The list is cleared and rebuilt in the order shown, which puts navigation,
			// with Find in its middle, between Delete and Print.
			Buttons.Clear();
			// Find sits between Prior and Next, so it appears among the navigation buttons.
			setButtonsInOrder(btnAdd, btnSave, btnEdit, btnUndo, btnDelete, btnFirst, btnPrior, btnFind, btnNext, btnLast
				 , btnPrint, btnEmail, btnClose);
		}

		/// <summary>
		/// Takes the given buttons in the order given.
		/// </summary>
		/// <param name="buttonsToSet">[Params] Buttons to be added.</param>
		protected virtual void setButtonsInOrder(params ToolBarButton[] buttonsToSet)
		{
			// Clears again so the overload can be called on its own to replace the whole button
			// set.
			Buttons.Clear();
			addButtonsToEnd(buttonsToSet);
		}

		/// <summary>
		/// Appends the given buttons in the order given.
		/// </summary>
		/// <param name="buttonsToAdd">[Params] Buttons to be added.</param>
		protected virtual void addButtonsToEnd(params ToolBarButton[] buttonsToAdd)
		{
			// Buttons are appended after any already present, in argument order.
			Buttons.AddRange(buttonsToAdd);
		}

		/// <summary>
		/// Event handler for when the position changes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void PositionChanged(object sender, System.EventArgs e)
		{
			// Navigation is locked while adding or editing, unless AlwaysEditing is on, and also
			// when there is no binding manager.
			if ((isAddingOrEditing && !AlwaysEditing) || FormBindingContext == null)
			{
				// Edit, Delete and Save keep their current Enabled state on this branch.
				btnNext.Enabled = btnLast.Enabled = btnPrior.Enabled = btnFirst.Enabled = false;
			}
			else
			{
				// With 3 rows at position 0, First and Prior are off and Next and Last are on.
				// With no rows the position is -1, so all four are off, along with Edit, Delete
				// and Save.
				btnFirst.Enabled = FormBindingContext.Position > 0;
				btnPrior.Enabled = FormBindingContext.Position > 0;
				btnNext.Enabled = FormBindingContext.Position < (FormBindingContext.Count - 1);
				btnLast.Enabled = FormBindingContext.Position < (FormBindingContext.Count - 1);
				btnEdit.Enabled = FormBindingContext.Position >= 0;
				btnDelete.Enabled = FormBindingContext.Position >= 0;
				btnSave.Enabled = FormBindingContext.Position >= 0;
			}
			// Raised on both branches, so listeners hear every position check, even while
			// navigation is locked.
			OnCurrentPositionChanged();
		}

		/// <summary>
		/// Refreshes the navigation from the parent form (if applicable).
		/// </summary>
		public void NavigationRefresh()
		{
			// Lets a form re-run the navigation chain with Refresh, which repaints and relays out
			// without moving the row.
			HandleNavigation(mmNavigate.Refresh);
		}

		/// <summary>
		/// Responsible for handling the navigation for the given element.
		/// </summary>
		/// <param name="navigation"></param>
		protected virtual void HandleNavigation(mmNavigate navigation)
		{
			// Sequence of BeforeXXX before allowing a Navigation
			if (
				  BeforeNavigation(this, new System.EventArgs()) &&
				  Navigation(this, new NavigationEventArgs(navigation)) &&
				  AfterNavigation(this, new System.EventArgs())
				  )
			{
				// After a real move, one more Any navigation repaints the form and re-runs the
				// layout; Refresh and Any skip it because they already did both.
				if (navigation != mmNavigate.Refresh && navigation != mmNavigate.Any)
					Navigation(this, new NavigationEventArgs(mmNavigate.Any));
			}
		}

		/// <summary>
		/// Virtual method to allow an override of the current position changed event to be called.
		/// </summary>
		protected virtual void OnCurrentPositionChanged()
		{
			// Virtual so subclasses can add work around the event, which is skipped when nothing
			// is attached.
			if (CurrentPositionChanged != null)
				CurrentPositionChanged(this, new System.EventArgs());
		}
	}
}
