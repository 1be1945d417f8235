/*
 * Base of UI blockers: subclasses put a block up and take it down through Block and Unblock, and
 * call RaiseBlockRemovedManually when the user dismisses it themselves.
 */
using System;

namespace ParkingMania.Menu.Blockers
{
	public abstract class IBlocker
	{
	    /// <summary>
	    /// Starts as an empty delegate, so raising works with no subscribers.
	    /// </summary>
	    Action _OnRemoveButtonPressed = delegate { };

	    public event Action BlockRemovedManually
	    {
	        add
	        {
	            _OnRemoveButtonPressed = (Action) Delegate.Combine(_OnRemoveButtonPressed, value);
	        }
	        remove
	        {
	            _OnRemoveButtonPressed = (Action) Delegate.Remove(_OnRemoveButtonPressed, value);
	        }
	    }

	    protected void RaiseBlockRemovedManually()
	    {
	        if (_OnRemoveButtonPressed != null)
	            _OnRemoveButtonPressed();
	    }

        public abstract void Block();

        public abstract void Unblock();
    }
}
