// Stand-in for the outside business framework's business form and form manager
// (OakLeaf.MM.Main.Windows.Forms): a Form that holds the business objects its program registers.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OakLeaf.MM.Main.Business;

namespace OakLeaf.MM.Main.Windows.Forms
{
	public interface ImmBusinessForm
	{
		void NavigateData(mmNavigate navigate);
	}

	public class mmBusinessForm : Form, ImmBusinessForm
	{
		[ThreadStatic]
		private static mmBusinessForm formBeingCreated;

		private readonly List<mmBaseBusinessObject> businessObjects = new List<mmBaseBusinessObject>();

		public mmBusinessForm()
		{
			// Controls made in the subclass's constructor look their form up through this.
			formBeingCreated = this;
		}

		internal static mmBusinessForm FormBeingCreated
		{
			get { return formBeingCreated; }
		}

		/// <summary>Registers a business object; the first one registered is the primary one.</summary>
		public void RegisterBusinessObject(mmBaseBusinessObject bizObj)
		{
			businessObjects.Add(bizObj);
		}

		/// <summary>The registered business object of the given class name, or null.</summary>
		public mmBaseBusinessObject GetBusinessObject(string name)
		{
			return businessObjects.Find(bizObj => bizObj.GetType().Name == name);
		}

		/// <summary>
		/// Moves the primary business object's binding position, or shows its current record again in
		/// the bound controls and repaints the form; a closed form is left alone.
		/// </summary>
		public void NavigateData(mmNavigate navigate)
		{
			if (IsDisposed || businessObjects.Count == 0 || businessObjects[0].GetCurrentDataSet() == null)
			{
				return;
			}
			BindingManagerBase manager = BindingContext[businessObjects[0].GetCurrentDataSet(), businessObjects[0].CurrentTableName];
			switch (navigate)
			{
				case mmNavigate.First:
					manager.Position = 0;
					break;
				case mmNavigate.Prior:
					manager.Position--;
					break;
				case mmNavigate.Next:
					manager.Position++;
					break;
				case mmNavigate.Last:
					manager.Position = manager.Count - 1;
					break;
				default:
					((CurrencyManager)manager).Refresh();
					Refresh();
					break;
			}
		}

		/// <summary>Validates the form's controls, so their bindings take the values typed, then saves.</summary>
		public mmSaveDataResult Save(mmBaseBusinessObject bizObj)
		{
			ValidateChildren();
			return bizObj.SaveDataSet();
		}

		/// <summary>Rejects the pending changes of every registered business object.</summary>
		public void Cancel()
		{
			foreach (mmBaseBusinessObject bizObj in businessObjects)
			{
				bizObj.Cancel();
			}
		}
	}

	public class mmFormManager
	{
		/// <summary>
		/// The control's form, or, for one not yet on a form, the business form whose constructor
		/// is creating it.
		/// </summary>
		public Form GetParentForm(object component)
		{
			Control control = component as Control;
			Form form = control == null ? null : control.FindForm();
			return form ?? mmBusinessForm.FormBeingCreated;
		}
	}

	public static class mmAppDesktop
	{
		public static readonly mmFormManager FormMgr = new mmFormManager();
	}
}
