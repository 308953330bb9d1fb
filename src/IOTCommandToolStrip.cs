/*
 * Provides a record command toolbar for data-entry forms. It binds to a primary business object's
 * table through the form's BindingContext, runs add, edit, delete, save, undo, find, print, email
 * and navigation through replaceable Before, Do and After handler chains, and switches the form
 * between browse and edit modes. A click enters ToolStripItemClickedEventHandler, which runs the
 * chosen command's handlers in order and stops at the first that returns false. The isAdding and
 * isEditing setters call enableControls to apply the edit-mode lists to the whole form, then
 * PositionChanged recomputes which buttons are usable. setDefaults rebuilds the buttons, lists and
 * handlers, so it must run before enableControls and before callers attach their own handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using OakLeaf.MM.Main.Windows.Forms;
using OakLeaf.MM.Main.Business;

namespace BridaRel
{
	/// <summary>
	/// Class for providing the command tool strip for business forms.
	/// </summary>
	public class IOTCommandToolStrip : mmNavigationToolStrip
	{
		#region Designer Variables

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public mmToolStripButton btnAdd;
		public mmToolStripButton btnEdit;
		public mmToolStripButton btnDelete;
		public mmToolStripButton btnFind;
		public mmToolStripButton btnPrint;
		public mmToolStripButton btnClose;
		public mmToolStripButton btnEmail;
		public mmToolStripButton btnSave;
		public mmToolStripButton btnUndo;
		/// <summary>
		/// Its keyed images 0 to 12 are the indexes that the HidePictures setter assigns back to
		/// the buttons; for example, 7 is keyed "Edit.png" and goes to btnEdit.
		/// </summary>
		private System.Windows.Forms.ImageList ToolStripImageList;

		#endregion Designer Variables

		#region Protected Variables

		/// <summary>
		/// Called by defaultAddRecord to supply the initial values passed to NewRow. The
		/// constructors point it at defaultDefaultValues, which returns null.
		/// </summary>
		public DefaultValuesDelegate defaultValues;

		/// <summary>
		/// Backing fields for the two modes; isAddingOrEditing combines them, and enableControls
		/// receives that combined value.
		/// </summary>
		protected bool _isAdding;
		protected bool _isEditing;
		/// <summary>
		/// When set, the isEditing getter reports true even if _isEditing is false, so the form
		/// never leaves edit mode.
		/// </summary>
		protected bool _alwaysEditing;

		/// <summary>
		/// These five lists are rebuilt by setDefaults and are read on every enableControls pass.
		/// They must be non-null before that method runs, since it calls Contains on each of them.
		/// </summary>
		protected ArrayList _ignoredControls;
		protected ArrayList _disabledOnEdit;
		protected ArrayList _hiddenOnEdit;
		protected ArrayList _shownOnEdit;
		protected ArrayList _ignoredTypes;

		/// <summary>
		/// Read through PrimaryBusinessObject; FormBindingContext stays null while this is null.
		/// </summary>
		protected mmBusinessObject _primaryBusinessObject;

		/// <summary>
		/// Created once in the constructors and reused for every subscribe and unsubscribe. The
		/// isAdding, isEditing and PrimaryBusinessObject setters and defaultNavigation invoke
		/// positionChangedEvent directly, so it must exist before any of them runs.
		/// </summary>
		protected EventHandler positionChangedEvent;
		protected ListChangedEventHandler listChangedEvent;
		/// <summary>
		/// Only created when the bound list had no rows at hookup time; it waits for CurrentChanged
		/// so the DataView ListChanged hook can be attached once a row exists.
		/// </summary>
		protected EventHandler bindListChangedEvent;

		/// <summary>
		/// Source of the address used by defaultSendEmail; it must be set before the Email command
		/// runs with the default handler.
		/// </summary>
		protected Control _emailControl;
		private Form _parentForm;

		/// <summary>
		/// Read by LayoutHandler only when the strip is not docked.
		/// </summary>
		protected bool _autoCenter = true;
		protected bool _autoSize = true;

		protected bool _confirmDelete = true;
		protected bool _confirmUndo = true;

		protected string _deleteConfirmMessage = "Are you sure you want to delete this record?";
		protected string _deleteConfirmCaption = "Confirm";
		protected string _undoConfirmMessage = "Are you sure you want to undo changes to this record?";
		protected string _undoConfirmCaption = "Confirm";

		#endregion Protected Variables

		#region Public Events

		/// <summary>
		/// Each command has a Before, Do and After event with bool results, and a false result
		/// stops the chain. setDefaultEventHandlers assigns the default handlers with "=", which
		/// replaces any subscriber added earlier. The click handler invokes these events without a
		/// null check. Because they are multicast, a handler added with += runs after the default
		/// one, and the chain uses only the last handler's return value.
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
		/// Raised through OnCurrentPositionChanged at the end of PositionChanged, after the buttons
		/// have been updated. It is the only event here that is checked for null.
		/// </summary>
		public event EventHandler<System.EventArgs> CurrentPositionChanged;

		#endregion Public Events

		#region Public Properties

		/// <summary>
		/// Indicates if the toolbar button pictures should be hidden.
		/// </summary>
		[Browsable(true),
		Category("Appearance"),
		DefaultValue(false),
		Description("Hides the pictures on the buttons if set to true.")]
		public bool HidePictures
		{
			// Restores the fixed image indexes from the image list's key order, so First gets 0
			// ("Top.png") and Save gets 11 ("Save.png"). Passing true clears every item's image
			// instead.
			set
			{
				if (value)
				{
					foreach (ToolStripItem item in this.Items)
						item.ImageIndex = -1;
				}
				else
				{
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
			get
			{
				// Reports hidden as soon as any item's index falls outside the image list. For
				// example, one button at -1 after a partial reset makes the getter return true,
				// even if the other twelve still show pictures.
				bool uniform = true;
				foreach (ToolStripItem item in this.Items)
				{
					uniform &= item.ImageIndex >= 0 && item.ImageIndex < base.ImageList.Images.Count;
					if (!uniform)
						break;
				}
				return !uniform;
			}
		}

		/// <summary>
		/// Indicates if the toolbar button text should be hidden.
		/// </summary>
		[Browsable(true),
		Category("Appearance"),
		DefaultValue(false),
		Description("Hides the text of the buttons if set to true.")]
		public bool HideText
		{
			set
			{
				// Blanks every item's text. Passing false restores the fixed captions, each with
				// its "&" mnemonic, such as Alt+N for Next.
				if (value)
				{
					foreach (ToolStripItem item in Items)
						item.Text = "";
				}
				else
				{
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
			get
			{
				// Returns true as soon as any item's text is empty or whitespace, so one blank
				// button is enough for HideText to read as true.
				bool uniform = true;
				foreach (ToolStripItem item in this.Items)
				{
					uniform &= !(item.Text.Trim().Equals(""));
					if (!uniform)
						break;
				}
				return !uniform;
			}
		}

		/// <summary>
		/// Indicates if the navigation buttons should be hidden.
		/// </summary>
		[Browsable(true),
		Category("Appearance"),
		DefaultValue(false),
		Description("Hides the first, previous, next, and last buttons.")]
		public bool HideNavigationButtons
		{
			set
			{
				// A single flag drives all four navigation buttons. The getter reports hidden if
				// any one of them is not visible.
				btnFirst.Visible = btnPrior.Visible = btnNext.Visible = btnLast.Visible = !value;
			}
			get
			{
				return (!btnFirst.Visible || !btnPrior.Visible || !btnNext.Visible || !btnLast.Visible);
			}
		}

		/// <summary>
		/// Indicates if the command buttons should be centered on the form when not docked.
		/// </summary>
		[Browsable(true),
		Category("Layout"),
		DefaultValue(true),
		Description("Indicates if the command buttons should be centered on the form when not docked.")]
		public bool AutoCenter
		{
			set
			{
				_autoCenter = value;
			}
			get
			{
				return _autoCenter;
			}
		}

		/// <summary>
		/// Indicates if the command buttons should be sized to the minimum amount for a single row.
		/// </summary>
		[Browsable(true),
		Category("Layout"),
		DefaultValue(true),
		Description("Indicates if the command buttons should be sized to the minimum amount for a single row.")]
		public bool SingleRowAutoSize
		{
			set
			{
				_autoSize = value;
			}
			get
			{
				return _autoSize;
			}
		}

		/// <summary>
		/// Indicates if we currently adding a new record.
		/// </summary>
		[Browsable(false)]
		public bool isAdding
		{
			set
			{
				// Acts only on a real change. It then re-applies the edit-mode state to the whole
				// form, recomputes the navigation buttons, and runs the Navigation handler. All of
				// that is skipped while ParentForm is null.
				if (_isAdding != value)
				{
					_isAdding = value;
					if (ParentForm != null)
					{
						enableControls(ParentForm, isAddingOrEditing);
						positionChangedEvent(this, new EventArgs());
						Navigation(this, new NavigationEventArgs());
					}
				}
			}
			get
			{
				return _isAdding;
			}
		}

		/// <summary>
		/// Indicates if we currently editing an existing record.
		/// </summary>
		[Browsable(false)]
		public bool isEditing
		{
			set
			{
				if (_isEditing != value)
				{
					// OR-ing in _alwaysEditing means that assigning false under AlwaysEditing
					// still stores true. Because the change test compares against the raw field, a
					// later false assignment runs the refresh again.
					_isEditing = value || _alwaysEditing;
					if (ParentForm != null)
					{
						enableControls(ParentForm, isAddingOrEditing);
						positionChangedEvent(this, new EventArgs());
						Navigation(this, new NavigationEventArgs());
					}
				}
			}
			get
			{
				// AlwaysEditing makes this true whatever the field holds, which keeps
				// isAddingOrEditing true as well.
				return _isEditing || _alwaysEditing;
			}
		}

		/// <summary>
		/// Indicates if we are currently added or editing.
		/// </summary>
		[Browsable(false)]
		public bool isAddingOrEditing
		{
			get
			{
				// This is the value passed as "enabled" to enableControls; true means the form is
				// in edit mode.
				return (isAdding || isEditing);
			}
		}

		/// <summary>
		/// Indicates if we should remain in editing mode at all times.
		/// </summary>
		[Browsable(true),
		Category("Behavior"),
		DefaultValue(false),
		Description("Indicates if records should be editable at all times.")]
		public bool AlwaysEditing
		{
			set
			{
				// setDefaults rebuilds the button order, every edit-mode list and every command
				// handler. Handlers attached or lists replaced before this point are lost, so set
				// AlwaysEditing first.
				_alwaysEditing = value;
				setDefaults();
			}
			get
			{
				return _alwaysEditing;
			}
		}

		/// <summary>
		/// The control whose Text property is used for the email address when the email button is clicked.
		/// </summary>
		[Browsable(false),
		Category("Behavior"),
		DefaultValue(null),
		Description("The control whose text property will be used as the email address for sending emails.")]
		public Control EmailControl
		{
			set
			{
				// Only stored here; defaultSendEmail reads its Text when the Email command runs.
				_emailControl = value;
			}
			get
			{
				return _emailControl;
			}
		}

		/// <summary>
		/// Collection of the controls to be ignored when enabling/disabling controls.
		/// </summary>
		[Browsable(false),
		Category("Behavior"),
		Description("Collection of the controls to be ignored when enabling/disabling controls.")]
		public ArrayList IgnoredControls
		{
			set
			{
				// Matching uses reference equality through ArrayList.Contains. setDefaults
				// replaces whatever list is assigned here.
				_ignoredControls = value;
			}
			get
			{
				return _ignoredControls;
			}
		}

		/// <summary>
		/// Collection of the controls to be disabled rather then enabled or vice-versa when enabling/disabling controls.
		/// </summary>
		[Browsable(false),
		Category("Behavior"),
		Description("Collection of the controls to be disabled rather then enabled or vice-versa when enabling/disabling controls.")]
		public ArrayList DisabledOnEdit
		{
			set
			{
				// Controls and items in this list get the inverse state, so they are enabled while
				// browsing and disabled while editing. By default it holds Delete, Find and the
				// four navigation buttons.
				_disabledOnEdit = value;
			}
			get
			{
				return _disabledOnEdit;
			}
		}

		/// <summary>
		/// Collection of the controls to be hidden when switching to edit mode.
		/// </summary>
		[Browsable(false),
		Category("Behavior"),
		Description("Collection of the controls to be hidden when switching to edit mode.")]
		public ArrayList HiddenOnEdit
		{
			set
			{
				// Members are made visible while browsing and hidden while editing. By default it
				// holds Add, unless AlwaysEditing is set, and Edit.
				_hiddenOnEdit = value;
			}
			get
			{
				return _hiddenOnEdit;
			}
		}

		/// <summary>
		/// Collection of the controls to be shown when switching to edit mode.
		/// </summary>
		[Browsable(false),
		Category("Behavior"),
		Description("Collection of the controls to be shown when switching to edit mode.")]
		public ArrayList ShownOnEdit
		{
			set
			{
				// Members are shown only while editing; by default this means Save and Undo. If a
				// control is also in HiddenOnEdit, it is handled by that list.
				_shownOnEdit = value;
			}
			get
			{
				return _shownOnEdit;
			}
		}

		/// <summary>
		/// Collection of types to be ignored when enabling/disabling controls.
		/// </summary>
		[Browsable(false),
		Category("Behavior"),
		Description("Collection of the types of controls to be ignored when enabling/disabling controls.")]
		public ArrayList IgnoredTypes
		{
			set
			{
				// Compared with each control's exact runtime type, so a subclass of a listed type
				// is still toggled unless it is listed itself.
				_ignoredTypes = value;
			}
			get
			{
				return _ignoredTypes;
			}
		}

		/// <summary>
		/// Indicates if confirmation is required for record deletion.
		/// </summary>
		[Browsable(true),
		Category("Behavior"),
		DefaultValue(true),
		Description("Indicates if confirmation is required for deleting a record.")]
		public bool ConfirmDelete
		{
			set
			{
				// Read by defaultBeforeDeleteRecord; when false, the delete proceeds without
				// asking.
				_confirmDelete = value;
			}
			get
			{
				return _confirmDelete;
			}
		}

		/// <summary>
		/// Indicates if confirmation is required for undo changes.
		/// </summary>
		[Browsable(true),
		Category("Behavior"),
		DefaultValue(true),
		Description("Indicates if confirmation is required for undo changes.")]
		public bool ConfirmUndo
		{
			set
			{
				// Read by defaultBeforeUndoRecord, which asks only when the data set has changes.
				_confirmUndo = value;
			}
			get
			{
				return _confirmUndo;
			}
		}

		/// <summary>
		/// The content for the delete message box.
		/// </summary>
		[Browsable(true),
		Category("Behavior"),
		DefaultValue("Are you sure you want to delete this record?"),
		Description("Text for the messagebox when confirming deletion.")]
		public string DeleteConfirmationMessage
		{
			set
			{
				// Shown by defaultBeforeDeleteRecord when ConfirmDelete is true.
				_deleteConfirmMessage = value;
			}
			get
			{
				return _deleteConfirmMessage;
			}
		}

		/// <summary>
		/// The caption for the delete message box.
		/// </summary>
		[Browsable(true),
		Category("Behavior"),
		DefaultValue("Confirm"),
		Description("Caption for the messagebox when confirming deletion.")]
		public string DeleteConfirmationCaption
		{
			set
			{
				_deleteConfirmCaption = value;
			}
			get
			{
				return _deleteConfirmCaption;
			}
		}

		/// <summary>
		/// The content for the undo message box.
		/// </summary>
		[Browsable(true),
		Category("Behavior"),
		DefaultValue("Are you sure you want to undo changes to this record?"),
		Description("Text for the messagebox when confirming undoing of changes.")]
		public string UndoConfirmationMessage
		{
			set
			{
				// Shown by defaultBeforeUndoRecord when there are unsaved changes.
				_undoConfirmMessage = value;
			}
			get
			{
				return _undoConfirmMessage;
			}
		}

		/// <summary>
		/// The caption for the undo message box.
		/// </summary>
		[Browsable(true),
		Category("Behavior"),
		DefaultValue("Confirm"),
		Description("Caption for the messagebox when confirming undoing of changes.")]
		public string UndoConfirmationCaption
		{
			set
			{
				_undoConfirmCaption = value;
			}
			get
			{
				return _undoConfirmCaption;
			}
		}

		/// <summary>
		/// The object responsible for handling appropriate events.
		/// </summary>
		[Browsable(false)]
		public mmBusinessObject PrimaryBusinessObject
		{
			set
			{
				// Detaching happens before the field changes, so PrimaryBusinessObject and
				// FormBindingContext still point at the old object and its table. When there was
				// no old object, FormBindingContext is null and nothing is detached.
				if (value != null)
				{
					if (FormBindingContext != null)
					{
						PrimaryBusinessObject.StateChange -= new mmBusinessStateChangeDelegate(PrimaryBusinessObject_StateChange);
						FormBindingContext.PositionChanged -= positionChangedEvent;
						FormBindingContext.CurrentChanged -= bindListChangedEvent;
						// Current throws IndexOutOfRangeException when the old list has no rows;
						// there is then no DataView to detach from.
						try
						{
							((DataRowView)FormBindingContext.Current).DataView.ListChanged -= listChangedEvent;
						}
						catch (IndexOutOfRangeException)
						{
						}
					}
				}
				// From here on, FormBindingContext resolves to the new object's table. ParentForm
				// must already be set, or the next line has no binding manager to subscribe to.
				_primaryBusinessObject = value;
				if (value != null)
				{
					FormBindingContext.PositionChanged += positionChangedEvent;
					// Brings the form and the navigation buttons in line with the new data before
					// any user action.
					enableControls(ParentForm, isAddingOrEditing);
					positionChangedEvent(this, new EventArgs());
					PrimaryBusinessObject.StateChange += new mmBusinessStateChangeDelegate(PrimaryBusinessObject_StateChange);
					// Row additions are tracked through the DataView of the current row. If the
					// table has no rows yet, Current throws, and the hook is deferred to the first
					// CurrentChanged instead.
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
			get
			{
				return _primaryBusinessObject;
			}
		}

		#endregion Public Properties

		#region Protected Properties

		[Browsable(false)]
		protected Form ParentForm
		{
			// Set by the container constructor from the form manager. Clicks, mode changes and
			// navigation do their work only when this is non-null.
			set
			{
				_parentForm = value;
			}
			get
			{
				return _parentForm;
			}
		}

		/// <summary>
		/// Looked up again on every access from the form's BindingContext, keyed by the business
		/// object's current data set and table name. Switching either one therefore yields a
		/// different binding manager. Returns null when the form or the business object is missing.
		/// </summary>
		protected BindingManagerBase FormBindingContext
		{
			get
			{
				BindingManagerBase bm = null;
				if (ParentForm != null && PrimaryBusinessObject != null)
				{
					bm = ParentForm.BindingContext[PrimaryBusinessObject.GetCurrentDataSet(), PrimaryBusinessObject.CurrentTableName];
				}
				return bm;
			}
		}

		#endregion Protected Properties

		#region Delegates

		/// <summary>
		/// Each command handler returns false to stop the rest of its chain. Close uses a void Do
		/// handler because nothing follows it.
		/// </summary>
		public delegate Object DefaultValuesDelegate();
		
		public delegate bool BeforeAddRecordHandler(object source, System.EventArgs e);
		public delegate bool AddRecordHandler(object source, System.EventArgs e);
		public delegate bool AfterAddRecordHandler(object source, System.EventArgs e);

		public delegate bool BeforeEditRecordHandler(object source, System.EventArgs e);
		public delegate bool EditRecordHandler(object source, System.EventArgs e);
		public delegate bool AfterEditRecordHandler(object source, System.EventArgs e);

		public delegate bool BeforeDeleteRecordHandler(object source, System.EventArgs e);
		public delegate bool DeleteRecordHandler(object source, System.EventArgs e);
		public delegate bool AfterDeleteRecordHandler(object source, System.EventArgs e);

		public delegate bool BeforeNavigationHandler(object source, System.EventArgs e);
		public delegate bool NavigationHandler(object source, NavigationEventArgs e);
		public delegate bool AfterNavigationHandler(object source, System.EventArgs e);

		public delegate bool BeforeFindRecordHandler(object source, System.EventArgs e);
		public delegate bool FindRecordHandler(object source, System.EventArgs e);
		public delegate bool AfterFindRecordHandler(object source, System.EventArgs e);

		public delegate bool BeforePrintHandler(object source, System.EventArgs e);
		public delegate bool PrintHandler(object source, System.EventArgs e);
		public delegate bool AfterPrintHandler(object source, System.EventArgs e);

		public delegate bool BeforeCloseFormHandler(object source, System.EventArgs e);
		public delegate void CloseFormHandler(object source, System.EventArgs e);

		public delegate bool BeforeSendEmailHandler(object source, System.EventArgs e);
		public delegate bool SendEmailHandler(object source, System.EventArgs e);
		public delegate bool AfterSendEmailHandler(object source, System.EventArgs e);

		public delegate bool BeforeUndoRecordHandler(object source, System.EventArgs e);
		public delegate bool UndoRecordHandler(object source, System.EventArgs e);
		public delegate bool AfterUndoRecordHandler(object source, System.EventArgs e);

		public delegate bool BeforeSaveRecordHandler(object source, System.EventArgs e);
		public delegate bool SaveRecordHandler(object source, System.EventArgs e);
		public delegate bool AfterSaveRecordHandler(object source, System.EventArgs e);

		#endregion Delegates

		#region Constructors & Destructors

		public IOTCommandToolStrip()
		{
			// setDefaults needs the designer buttons that InitializeComponent creates. ParentForm
			// stays null with this constructor until it is assigned.
			InitializeComponent();
			positionChangedEvent = new EventHandler(PositionChanged);
			listChangedEvent = new ListChangedEventHandler(ListChanged);

			defaultValues = defaultDefaultValues;

			setDefaults();
		}

		public IOTCommandToolStrip(IContainer container)
		{
			// Registering with the container first sites the component, so the DesignMode checks
			// below can tell the designer from runtime.
			container.Add(this);
			InitializeComponent();
			if (!DesignMode)
				ParentForm = mmAppDesktop.FormMgr.GetParentForm(this);
			positionChangedEvent = new EventHandler(PositionChanged);
			listChangedEvent = new ListChangedEventHandler(ListChanged);

			defaultValues = defaultDefaultValues;

			// Must run before enableControls, which reads the lists that this call creates.
			setDefaults();

			if (!DesignMode)
			{
				// Starts in browse mode unless AlwaysEditing is on, because isAddingOrEditing is
				// false otherwise.
				enableControls(ParentForm, isAddingOrEditing);
			}
		}

		#endregion Constructors & Destructors

		#region Event Handlers

		/// <summary>
		/// Manages the behavior for each button click.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void ToolStripItemClickedEventHandler(object sender, ToolStripItemClickedEventArgs e)
		{
			// Each command runs its Before, Do and After handlers with short-circuit &&, so a
			// false from any of them skips the rest and the Refresh. Navigation buttons go through
			// HandleNavigation instead.
			if (ParentForm != null)
			{
				if (e.ClickedItem == btnAdd)		// Add
				{
					if (BeforeAddRecord(this, new System.EventArgs()) &&
						AddRecord(this, new System.EventArgs()) &&
						AfterAddRecord(this, new System.EventArgs()))
					{
						Navigation(this, new NavigationEventArgs(mmNavigate.Refresh));
					}
				}
				else if (e.ClickedItem == btnClose)		// Close
				{
					if (BeforeCloseForm(this, new System.EventArgs()))
					{
						CloseForm(this, new System.EventArgs());
					}
				}
				else if (e.ClickedItem == btnDelete)	// Delete
				{
					if (BeforeDeleteRecord(this, new System.EventArgs()) &&
						DeleteRecord(this, new System.EventArgs()) &&
						AfterDeleteRecord(this, new System.EventArgs()))
					{
						Navigation(this, new NavigationEventArgs(mmNavigate.Refresh));
					}
				}
				else if (e.ClickedItem == btnEdit)		// Edit
				{
					if (BeforeEditRecord(this, new System.EventArgs()) &&
						EditRecord(this, new System.EventArgs()) &&
						AfterEditRecord(this, new System.EventArgs()))
					{
						Navigation(this, new NavigationEventArgs(mmNavigate.Refresh));
					}
				}
				else if (e.ClickedItem == btnEmail)		// Email
				{
					if (BeforeSendEmail(this, new System.EventArgs()) &&
						SendEmail(this, new System.EventArgs()) &&
						AfterSendEmail(this, new System.EventArgs()))
					{
						Navigation(this, new NavigationEventArgs(mmNavigate.Refresh));
					}
				}
				else if (e.ClickedItem == btnFind)		// Find
				{
					if (BeforeFindRecord(this, new System.EventArgs()) &&
						FindRecord(this, new System.EventArgs()) &&
						AfterFindRecord(this, new System.EventArgs()))
					{
						Navigation(this, new NavigationEventArgs(mmNavigate.Refresh));
					}
				}
				else if (e.ClickedItem == btnFirst)		// First
				{
					HandleNavigation(mmNavigate.First);
				}
				else if (e.ClickedItem == btnLast)		// Last
				{
					HandleNavigation(mmNavigate.Last);
				}
				else if (e.ClickedItem == btnNext)		// Next
				{
					HandleNavigation(mmNavigate.Next);
				}
				else if (e.ClickedItem == btnPrint)		// Print
				{
					if (BeforePrint(this, new System.EventArgs()) &&
						Print(this, new System.EventArgs()) &&
						AfterPrint(this, new System.EventArgs()))
					{
						Navigation(this, new NavigationEventArgs(mmNavigate.Refresh));
					}
				}
				else if (e.ClickedItem == btnPrior)		// Previous
				{
					HandleNavigation(mmNavigate.Previous);
				}
				else if (e.ClickedItem == btnSave)		// Save
				{
					if (BeforeSaveRecord(this, new System.EventArgs()) &&
						SaveRecord(this, new System.EventArgs()) &&
						AfterSaveRecord(this, new System.EventArgs()))
					{
						Navigation(this, new NavigationEventArgs(mmNavigate.Refresh));
					}
				}
				else if (e.ClickedItem == btnUndo)		// Undo
				{
					if (BeforeUndoRecord(this, new System.EventArgs()) &&
						UndoRecord(this, new System.EventArgs()) &&
						AfterUndoRecord(this, new System.EventArgs()))
					{
						Navigation(this, new NavigationEventArgs(mmNavigate.Refresh));
					}
				}

				// Runs after every click, even one whose chain stopped early, so a business form
				// always re-synchronises with its current record.
				if (ParentForm is ImmBusinessForm)
					((ImmBusinessForm)ParentForm).NavigateData(mmNavigate.Current);
			}
		}

		#endregion Event Handlers

		protected virtual void ListChanged(object sender, ListChangedEventArgs e)
		{
			// While a row is being added, the binding position follows the list change. For
			// example, with 5 rows, NewRow appends at index 5, ListChanged reports NewIndex 5, and
			// the position moves there so the new row becomes current.
			if (FormBindingContext != null && isAdding && FormBindingContext.Position != e.NewIndex)
			{
				FormBindingContext.Position = e.NewIndex;
			}
		}

		void FormBindingContext_CurrentChanged(object sender, System.EventArgs e)
		{
			// With no rows, Current would still throw. Once a row exists, the DataView hook is
			// attached and this one-time handler removes itself.
			if (FormBindingContext.Count > 0)
			{
				((DataRowView)FormBindingContext.Current).DataView.ListChanged += listChangedEvent;
				FormBindingContext.CurrentChanged -= bindListChangedEvent;
			}
		}

		void PrimaryBusinessObject_StateChange(mmBaseBusinessObject bizObj, mmBusinessStateChangeEventArgs e)
		{
			// A successful query can put a different view behind the binding, so the ListChanged
			// hook is moved to the current one. If the result is empty, it is deferred to
			// CurrentChanged as in the PrimaryBusinessObject setter.
			if (e.State == mmBusinessState.QuerySucceeded)
			{
				try
				{
					// Detached first, so a view that is already hooked is not hooked twice.
					((DataRowView)FormBindingContext.Current).DataView.ListChanged -= listChangedEvent;
					((DataRowView)FormBindingContext.Current).DataView.ListChanged += listChangedEvent;
				}
				catch (IndexOutOfRangeException)
				{
					bindListChangedEvent = new EventHandler(FormBindingContext_CurrentChanged);
					FormBindingContext.CurrentChanged += bindListChangedEvent;
				}
			}
		}

		protected virtual void setDefaults()
		{
			// The button order comes first, because setDefaultIgnoredControls copies the Items
			// collection that this call rebuilds.
			setButtonsInOrder();

			setDefaultIgnoredControls();
			setDefaultDisabledOnEdit();
			setDefaultHiddenOnEdit();
			setDefaultShownOnEdit();
			setDefaultIgnoredTypes();

			if (AlwaysEditing)
			{
				// In always-editing mode, Save, Undo and Add are made visible at once, since
				// enableControls is never called with false to show them.
				btnSave.Visible = btnUndo.Visible = btnAdd.Visible = true;
			}

			// Assigned last, and it replaces every command handler, including any attached by
			// callers.
			setDefaultEventHandlers();
		}

		protected virtual void setDefaultIgnoredControls()
		{
			IgnoredControls = new ArrayList();
			// Lists the strip and each of its current items. enableControls leaves them alone for
			// Enabled unless they are in DisabledOnEdit, so the strip manages its own buttons.
			IgnoredControls.Add(this);
			IgnoredControls.AddRange(Items);
		}
		protected virtual void setDefaultDisabledOnEdit()
		{
			DisabledOnEdit = new ArrayList();
			// In always-editing mode no control is inverted; the list is left empty, so Delete,
			// Find and navigation follow the normal enabled state.
			if (AlwaysEditing)
			{
				DisabledOnEdit.Clear();
				return;
			}

			DisabledOnEdit.Add(btnDelete);
			DisabledOnEdit.Add(btnFind);
			DisabledOnEdit.Add(btnFirst);
			DisabledOnEdit.Add(btnLast);
			DisabledOnEdit.Add(btnNext);
			DisabledOnEdit.Add(btnPrior);
		}
		protected virtual void setDefaultHiddenOnEdit() 
		{
			HiddenOnEdit = new ArrayList();
			// The Remove applies to a freshly created list, so AlwaysEditing simply leaves Add
			// out. Edit is hidden during editing in both modes.
			if (AlwaysEditing)
				HiddenOnEdit.Remove(btnAdd);
			else
				HiddenOnEdit.Add(btnAdd);
			HiddenOnEdit.Add(btnEdit);
		}
		protected virtual void setDefaultShownOnEdit() 
		{
			ShownOnEdit = new ArrayList();
			ShownOnEdit.Add(btnSave);
			ShownOnEdit.Add(btnUndo);
		}
		/// <summary>
		/// Containers, labels, grids and scroll bars are never disabled, so tabs can still be
		/// switched and text stays readable while browsing.
		/// </summary>
		protected virtual void setDefaultIgnoredTypes()
		{
			IgnoredTypes = new ArrayList();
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
		}
		protected virtual void setDefaultEventHandlers()
		{
			// Replaces, rather than adds to, every event's invocation list. This keeps each event
			// non-null, which the click handler and HandleNavigation depend on.
			BeforeAddRecord = defaultBeforeAddRecord;
			AddRecord = defaultAddRecord;
			AfterAddRecord = defaultAfterAddRecord;

			BeforeEditRecord = defaultBeforeEditRecord;
			EditRecord = defaultEditRecord;
			AfterEditRecord = defaultAfterEditRecord;

			BeforeDeleteRecord = defaultBeforeDeleteRecord;
			DeleteRecord = defaultDeleteRecord;
			AfterDeleteRecord = defaultAfterDeleteRecord;

			BeforeNavigation = defaultBeforeNavigation;
			Navigation = defaultNavigation;
			AfterNavigation = defaultAfterNavigation;

			BeforeFindRecord = defaultBeforeFindRecord;
			FindRecord = defaultFindRecord;
			AfterFindRecord = defaultAfterFindRecord;

			BeforePrint = defaultBeforePrint;
			Print = defaultPrint;
			AfterPrint = defaultAfterPrint;

			BeforeCloseForm = defaultBeforeCloseForm;
			CloseForm = defaultCloseForm;

			BeforeSendEmail = defaultBeforeSendEmail;
			SendEmail = defaultSendEmail;
			AfterSendEmail = defaultAfterSendEmail;

			BeforeUndoRecord = defaultBeforeUndoRecord;
			UndoRecord = defaultUndoRecord;
			AfterUndoRecord = defaultAfterUndoRecord;

			BeforeSaveRecord = defaultBeforeSaveRecord;
			SaveRecord = defaultSaveRecord;
			AfterSaveRecord = defaultAfterSaveRecord;
		}

		private void LayoutHandler(object sender, LayoutEventArgs e)
		{
			int height = 0;
			int width = 0;

			// Only an undocked strip is resized and centered; a docked strip keeps the size its
			// dock gives it.
			if (Dock == DockStyle.None)	// Size command strip for "single line" mode
			{
				foreach (ToolStripItem item in Items)
				{
					// As on the ToolBar: the item's own height (not the one stretched to the strip)
					// plus twice its top offset.
					height = Math.Max(height, item.GetPreferredSize(Size.Empty).Height + item.Bounds.Top * 2);
				}
				// The strip's single-row width: its items shown, with its grip and padding.
				width = GetPreferredSize(Size.Empty).Width;
				// The BoundsSpecified mask decides which values apply: X only with AutoCenter, and
				// Width and Height only with SingleRowAutoSize. Y is never changed. For example,
				// with a parent 800 wide and a preferred width of 400, X becomes 400 − 200 = 200.
				// Without a parent, the current Left is kept.
				SetBounds((Parent == null) ? Left : (Parent.Width / 2) - (SingleRowAutoSize ? width : Width) / 2, Top, width, height,
					(BoundsSpecified)((AutoCenter ? (int)BoundsSpecified.X : 0) | (SingleRowAutoSize ? (int)(BoundsSpecified.Width | BoundsSpecified.Height) : 0)));
			}
		}

		#region Helper Methods

		/// <summary>
		/// Used to enable/disable linked controls on a form.
		/// </summary>
		/// <param name="parentControl">Control whose children will be enabled/disabled.</param>
		/// <param name="enabled">Value that indicates if the children should be enabled or disabled.</param>
		public void enableControls(Control parentControl, bool enabled)
		{
			if (parentControl != null)
			{
				// Layout is suspended for the whole pass, including recursion, and is resumed once
				// at the end.
				parentControl.SuspendLayout();
				foreach (object thing in parentControl.Controls)
				{
					if (thing != null)
					{
						Control ctl = thing as Control;
						// Text boxes are switched with ReadOnly rather than Enabled, so their text
						// stays selectable and readable while browsing. The Enabled branch below
						// skips them.
						if (thing as TextBox != null && !IgnoredControls.Contains(ctl))
						{
							((TextBox)ctl).ReadOnly = !enabled;
						}
						// DisabledOnEdit is checked before the ignore lists, so a listed control
						// is inverted even if it is also in IgnoredControls. This applies to this
						// strip's own Delete and navigation buttons.
						if (DisabledOnEdit.Contains(ctl))
						{
							ctl.Enabled = !enabled;
						}
						else if (!IgnoredControls.Contains(ctl) &&
							!IgnoredTypes.Contains(ctl.GetType()) &&
							!(thing is TextBox))
						{
							ctl.Enabled = enabled;
						}
						// HiddenOnEdit takes precedence over ShownOnEdit when a control is in both
						// lists.
						if (HiddenOnEdit.Contains(ctl))
						{
							ctl.Visible = !enabled;
						}
						else if (ShownOnEdit.Contains(ctl))
						{
							ctl.Visible = enabled;
						}
						// Recursion applies the same rules to nested containers, such as panels
						// and tab pages. A container's own type may be in IgnoredTypes, but its
						// children are still processed.
						if (ctl.Controls.Count > 0)
						{
							enableControls(ctl, enabled);
						}
						// ToolBar buttons and ToolStrip items are not Controls, so they are handled here using
						// the same lists.
						if (thing is ToolBar)
						{
							// ToolBar buttons are not checked against IgnoredTypes; only the
							// DisabledOnEdit and IgnoredControls lists decide their Enabled state.
							foreach (ToolBarButton item in ((ToolBar)thing).Buttons)
							{
								if (DisabledOnEdit.Contains(item))
								{
									item.Enabled = !enabled;
								}
								else if (!IgnoredControls.Contains(item))
								{
									item.Enabled = enabled;
								}
								if (HiddenOnEdit.Contains(item))
								{
									item.Visible = !enabled;
								}
								else if (ShownOnEdit.Contains(item))
								{
									item.Visible = enabled;
								}
							}
						}
						else if (thing is ToolStrip)
						{
							// For this strip, entering edit mode disables Delete, Find and
							// navigation, hides Add and Edit, and shows Save and Undo. The other
							// buttons are in IgnoredControls and keep their Enabled state.
							foreach (ToolStripItem item in ((ToolStrip)thing).Items)
							{
								if (DisabledOnEdit.Contains(item))
								{
									item.Enabled = !enabled;
								}
								else if (!IgnoredControls.Contains(item))
								{
									item.Enabled = enabled;
								}
								if (HiddenOnEdit.Contains(item))
								{
									item.Visible = !enabled;
								}
								else if (ShownOnEdit.Contains(item))
								{
									item.Visible = enabled;
								}
							}
						}
					}
				}

				parentControl.ResumeLayout();
			}
		}

		#endregion Helper Methods


		#region Default Handler Methods

		public bool defaultBeforeAddRecord(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultAddRecord(object source, System.EventArgs e)
		{
			// Save is enabled (it was disabled while the table had no rows) and adding mode is
			// entered before NewRow, so ListChanged will follow the new row's index while the row
			// is appended.
			btnSave.Enabled = true;
			isAdding = true;
			// Success means the business object returned a new row. The row is built from whatever
			// defaultValues currently returns.
			return PrimaryBusinessObject.NewRow(defaultValues()) != null;
		}

		public bool defaultAfterAddRecord(object source, System.EventArgs e)
		{
			return true;
		}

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
			// Setting the mode alone switches the form into editing through the isEditing setter.
			// No data call is made here.
			isEditing = true;
			return true;
		}

		public bool defaultAfterEditRecord(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultBeforeDeleteRecord(object source, System.EventArgs e)
		{
			// Defaults to Yes, so with ConfirmDelete false the delete proceeds without a prompt.
			DialogResult response = DialogResult.Yes;
			if (ConfirmDelete)
			{
				response = MessageBox.Show(DeleteConfirmationMessage,
					DeleteConfirmationCaption,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
			}
			return response == DialogResult.Yes;
		}

		public bool defaultDeleteRecord(object source, System.EventArgs e)
		{
			bool res;
			try
			{
				// Deletes the row that the form currently shows. A SqlException is reported to the
				// user and turns into a false result instead of propagating.
				res = PrimaryBusinessObject.Delete((DataRowView)FormBindingContext.Current);
			}
			catch (System.Data.SqlClient.SqlException ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				res = false;
			}
			// The data set is saved even when the delete failed. The control refresh afterwards
			// restores button states for the new current row.
			PrimaryBusinessObject.SaveDataSet();
			enableControls(ParentForm, isAddingOrEditing);
			return res;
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
			// Stays false when there is no business object, which stops HandleNavigation's chain.
			bool res = false;

			if (PrimaryBusinessObject != null)
			{
				int newpos;
				switch (e.Position)
				{
					case mmNavigate.Current:
					case mmNavigate.Refresh:
						// Current and Refresh keep the position, repaint the form and rerun the
						// layout, so the strip is re-centered after buttons change visibility.
						newpos = FormBindingContext.Position;
						ParentForm.Refresh();
						LayoutHandler(this, new LayoutEventArgs(this, ""));
						break;
					case mmNavigate.First:
						newpos = 0;
						FormBindingContext.Position = 0;
						break;
					case mmNavigate.Previous:
						// newpos is the expected position, kept inside the row range, and the real
						// move is applied separately. For example, at position 0, Previous expects
						// 0, and the result is true only if the binding manager also ends at 0.
						newpos = Math.Max(FormBindingContext.Position - 1, 0);
						FormBindingContext.Position--;
						break;
					case mmNavigate.Next:
						// With 3 rows at position 2, Next expects Min(3, 2) = 2, so a move past
						// the end still counts as success when the manager stays on the last row.
						newpos = Math.Min(FormBindingContext.Position + 1, FormBindingContext.Count - 1);
						FormBindingContext.Position++;
						break;
					case mmNavigate.Last:
						newpos = FormBindingContext.Count - 1;
						FormBindingContext.Position = FormBindingContext.Count - 1;
						break;
					default:
						newpos = FormBindingContext.Position;
						break;
				}
				// Button states are recomputed after every move, whatever its result.
				positionChangedEvent(source, new EventArgs());
				// The result compares the expected position with where the binding manager
				// actually ended up.
				res = (newpos == FormBindingContext.Position);
			}
			return res;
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
			// Does nothing without a parent form; the Close command then has no visible effect.
			if (ParentForm != null)
				ParentForm.Close();
		}

		public bool defaultBeforeSendEmail(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultSendEmail(object source, System.EventArgs e)
		{
			Process p = new Process();
			// The control's Text is appended to a mailto: scheme and handed to Process.Start, so
			// whatever program handles mailto opens it. EmailControl must not be null.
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
			DialogResult response = DialogResult.Yes;
			// Pending edits in bound controls are pushed into the row first, so HasChanges also
			// sees values that were typed but not yet committed.
			FormBindingContext.EndCurrentEdit();
			// The user is asked only when there is something to lose; with no changes, the undo
			// proceeds silently.
			if (ConfirmUndo && PrimaryBusinessObject.GetCurrentDataSet().HasChanges())
			{
				response = MessageBox.Show(UndoConfirmationMessage,
					UndoConfirmationCaption,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
			}
			return response == DialogResult.Yes;
		}

		public bool defaultUndoRecord(object source, System.EventArgs e)
		{
			mmBusinessForm form = ParentForm as mmBusinessForm;
			// The control-level edit is cancelled before the data-level cancel. A business form
			// cancels through its own Cancel; otherwise the business object is cancelled directly.
			FormBindingContext.CancelCurrentEdit();
			if (form == null)
				PrimaryBusinessObject.Cancel();
			else
				form.Cancel();

			// isEditing is cleared first and isAdding second, and each setter re-applies control
			// state when its value changes. Under AlwaysEditing the form stays editable.
			isAdding = isEditing = false;
			return true;
		}

		public bool defaultAfterUndoRecord(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultBeforeSaveRecord(object source, System.EventArgs e)
		{
			return true;
		}

		public bool defaultSaveRecord(object source, System.EventArgs e)
		{
			mmSaveDataResult res;
			mmBusinessForm form = ParentForm as mmBusinessForm;
			// Commits the values typed into bound controls to the row so that they are included in
			// the save.
			FormBindingContext.EndCurrentEdit();
			if (form == null)
				res = PrimaryBusinessObject.SaveDataSet();
			else
				res = form.Save(PrimaryBusinessObject);
			// A failed save keeps the toolbar in its adding or editing mode so the user can correct
			// the record. Only SaveSucceeded leaves it.
			if (res == mmSaveDataResult.SaveSucceeded)
				isAdding = isEditing = false;
			return res == mmSaveDataResult.SaveSucceeded;
		}

		public bool defaultAfterSaveRecord(object source, System.EventArgs e)
		{
			return true;
		}

		#endregion Default Handler Methods

		#region Helper Methods

		protected virtual void setButtonsInOrder()
		{
			// Replaces the designer's nine items with thirteen buttons in a fixed order, adding
			// the four navigation buttons between Delete and Find.
			Items.Clear();
			setButtonsInOrder(btnAdd, btnSave, btnEdit, btnUndo, btnDelete,
				btnFirst, btnPrior, btnFind, btnNext, btnLast, btnPrint, btnEmail, btnClose);
		}

		protected virtual void setButtonsInOrder(params ToolStripButton[] buttonsToSet)
		{
			// Clears again so this overload also works when called on its own by a subclass. The
			// given order becomes the only content.
			Items.Clear();
			addButtonsToEnd(buttonsToSet);
		}

		protected virtual void addButtonsToEnd(params ToolStripButton[] buttonsToAdd)
		{
			Items.AddRange(buttonsToAdd);
		}

		protected virtual void PositionChanged(object sender, System.EventArgs e)
		{
			// && binds tighter than ||, so navigation is disabled either when in a non-permanent
			// edit mode or when there is no binding manager. In that branch, Edit, Delete and Save
			// keep their states.
			if (isAddingOrEditing && !AlwaysEditing || FormBindingContext == null)
			{
				btnFirst.Enabled = btnPrior.Enabled = btnNext.Enabled = btnLast.Enabled = false;
			}
			else
			{
				// For example, with 5 rows at position 0, First and Previous are disabled while
				// Next and Last are enabled. An empty list has position -1, which disables Edit,
				// Delete and Save.
				btnFirst.Enabled = FormBindingContext.Position > 0;
				btnPrior.Enabled = FormBindingContext.Position > 0;
				btnNext.Enabled = FormBindingContext.Position < FormBindingContext.Count - 1;
				btnLast.Enabled = FormBindingContext.Position < FormBindingContext.Count - 1;
				btnEdit.Enabled = FormBindingContext.Position >= 0;
				btnDelete.Enabled = FormBindingContext.Position >= 0;
				btnSave.Enabled = FormBindingContext.Position >= 0;
			}
			OnCurrentPositionChanged();
		}

		public void NavigationRefresh()
		{
			// Uses Current so the form repaints without the second Refresh that HandleNavigation
			// adds after a real move.
			HandleNavigation(mmNavigate.Current);
		}

		protected virtual void HandleNavigation(mmNavigate navigation)
		{
			// The Before, Do and After handlers run in turn and stop at the first false. The extra
			// Refresh runs only after a successful real move, never for Current or Refresh
			// themselves.
			if (BeforeNavigation(this, new System.EventArgs()) &&
				Navigation(this, new NavigationEventArgs(navigation)) &&
				AfterNavigation(this, new System.EventArgs()) &&
				navigation != mmNavigate.Current &&
				navigation != mmNavigate.Refresh)
			{
				Navigation(this, new NavigationEventArgs(mmNavigate.Refresh));
			}
		}

		protected virtual void OnCurrentPositionChanged()
		{
			// Checked for null because, unlike the command events, this event gets no default
			// handler.
			if (CurrentPositionChanged != null)
				CurrentPositionChanged(this, new System.EventArgs());
		}

		#endregion Helper Methods

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes only the designer container, which owns the image list. Base disposal runs
			// in every case.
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IOTCommandToolStrip));
			this.btnAdd = new mmToolStripButton();
			this.btnEdit = new mmToolStripButton();
			this.btnDelete = new mmToolStripButton();
			this.btnFind = new mmToolStripButton();
			this.btnPrint = new mmToolStripButton();
			this.btnClose = new mmToolStripButton();
			this.btnEmail = new mmToolStripButton();
			this.btnSave = new mmToolStripButton();
			this.btnUndo = new mmToolStripButton();
			this.ToolStripImageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// btnAdd
			// 
			this.btnAdd.BindingSource = null;
			this.btnAdd.BindingSourceMember = null;
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(30, 37);
			this.btnAdd.Text = "&Add";
			this.btnAdd.ToolTipText = "Add";
			// 
			// btnEdit
			// 
			this.btnEdit.BindingSource = null;
			this.btnEdit.BindingSourceMember = null;
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(29, 37);
			this.btnEdit.Text = "&Edit";
			this.btnEdit.ToolTipText = "Edit";
			// 
			// btnDelete
			// 
			this.btnDelete.BindingSource = null;
			this.btnDelete.BindingSourceMember = null;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(42, 37);
			this.btnDelete.Text = "&Delete";
			this.btnDelete.ToolTipText = "Delete";
			// 
			// btnFind
			// 
			this.btnFind.BindingSource = null;
			this.btnFind.BindingSourceMember = null;
			this.btnFind.Name = "btnFind";
			this.btnFind.Size = new System.Drawing.Size(31, 37);
			this.btnFind.Text = "&Find";
			this.btnFind.ToolTipText = "Find";
			this.btnFind.Visible = false;
			// 
			// btnPrint
			// 
			this.btnPrint.BindingSource = null;
			this.btnPrint.BindingSourceMember = null;
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(33, 37);
			this.btnPrint.Text = "&Print";
			this.btnPrint.ToolTipText = "Print";
			this.btnPrint.Visible = false;
			// 
			// btnClose
			// 
			this.btnClose.BindingSource = null;
			this.btnClose.BindingSourceMember = null;
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(37, 37);
			this.btnClose.Text = "&Close";
			this.btnClose.ToolTipText = "Close";
			// 
			// btnEmail
			// 
			this.btnEmail.BindingSource = null;
			this.btnEmail.BindingSourceMember = null;
			this.btnEmail.Name = "btnEmail";
			this.btnEmail.Size = new System.Drawing.Size(35, 37);
			this.btnEmail.Text = "E&mail";
			this.btnEmail.ToolTipText = "Email";
			this.btnEmail.Visible = false;
			// 
			// btnSave
			// 
			this.btnSave.BindingSource = null;
			this.btnSave.BindingSourceMember = null;
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(35, 37);
			this.btnSave.Text = "&Save";
			this.btnSave.ToolTipText = "Save";
			this.btnSave.Visible = false;
			// 
			// btnUndo
			// 
			this.btnUndo.BindingSource = null;
			this.btnUndo.BindingSourceMember = null;
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.Size = new System.Drawing.Size(36, 37);
			this.btnUndo.Text = "&Undo";
			this.btnUndo.ToolTipText = "Undo";
			this.btnUndo.Visible = false;
			// 
			// ToolStripImageList
			// 
			this.ToolStripImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ToolStripImageList.ImageStream")));
			this.ToolStripImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.ToolStripImageList.Images.SetKeyName(0, "Top.png");
			this.ToolStripImageList.Images.SetKeyName(1, "Previous.png");
			this.ToolStripImageList.Images.SetKeyName(2, "Next.png");
			this.ToolStripImageList.Images.SetKeyName(3, "Bottom.png");
			this.ToolStripImageList.Images.SetKeyName(4, "Add.png");
			this.ToolStripImageList.Images.SetKeyName(5, "Close.png");
			this.ToolStripImageList.Images.SetKeyName(6, "Delete.png");
			this.ToolStripImageList.Images.SetKeyName(7, "Edit.png");
			this.ToolStripImageList.Images.SetKeyName(8, "Email.png");
			this.ToolStripImageList.Images.SetKeyName(9, "Find.png");
			this.ToolStripImageList.Images.SetKeyName(10, "Print.png");
			this.ToolStripImageList.Images.SetKeyName(11, "Save.png");
			this.ToolStripImageList.Images.SetKeyName(12, "Undo.png");
			this.ImageList = this.ToolStripImageList;
			// 
			// IOTCommandToolStrip
			// 
			this.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Dock = System.Windows.Forms.DockStyle.None;
			this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAdd,
            this.btnSave,
            this.btnEdit,
            this.btnUndo,
            this.btnDelete,
            this.btnFind,
            this.btnPrint,
            this.btnEmail,
            this.btnClose});
			this.Size = new System.Drawing.Size(600, 40);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.LayoutHandler);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
