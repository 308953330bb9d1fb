// Stand-in for the outside business framework's state and result types (OakLeaf.MM.Main.Business).
using System;

namespace OakLeaf.MM.Main.Business
{
	public enum mmBusinessState
	{
		QuerySucceeded,
		NewRowAdded
	}

	public enum mmSaveDataResult
	{
		SaveSucceeded,
		Success = SaveSucceeded,
		SaveFailed
	}

	public delegate void mmBusinessStateChangeDelegate(mmBaseBusinessObject bizObj, mmBusinessStateChangeEventArgs e);

	public class mmBusinessStateChangeEventArgs : EventArgs
	{
		public mmBusinessStateChangeEventArgs(mmBusinessState state)
		{
			State = state;
		}

		public mmBusinessState State { get; private set; }
	}
}
