/*
 * Abstract terms and compliance service: Init takes the preCoppa flag and a ComplianceLevel,
 * ShowUI and Close drive its dialog, and a subclass reports back through PendingDialogDisplay,
 * CriteriaMet and CriteriaNotMet by calling the protected Raise methods.
 */
using System;

namespace ParkingMania.Services
{
    public abstract class ITerms
    {
	    /// <summary>
	    /// Numbered from 0 in the order written, so FullyCompliant is 0 and AdultContent 4.
	    /// </summary>
	    public enum ComplianceLevel
	    {
	        FullyCompliant,
	        AgeSensitive,
	        AgeGated,
	        ChildSafe,
	        AdultContent,
	    }

	    /// <summary>
	    /// Each event's handler starts as an empty delegate, so the Raise methods run even with no
	    /// subscriber.
	    /// </summary>
	    Action _OnPendingDialogDisplay = delegate { };
	    Action _OnCriteriaMet = delegate { };
	    Action _OnCriteriaNotMet = delegate { };

	    public event Action PendingDialogDisplay
	    {
	        add
	        {
	            _OnPendingDialogDisplay = (Action) Delegate.Combine(_OnPendingDialogDisplay, value);
	        }
	        remove
	        {
	            _OnPendingDialogDisplay = (Action) Delegate.Remove(_OnPendingDialogDisplay, value);
	        }
	    }

	    public event Action CriteriaMet
	    {
	        add
	        {
	            _OnCriteriaMet = (Action) Delegate.Combine(_OnCriteriaMet, value);
	        }
	        remove
	        {
	            _OnCriteriaMet = (Action) Delegate.Remove(_OnCriteriaMet, value);
	        }
	    }

	    public event Action CriteriaNotMet
	    {
	        add
	        {
	            _OnCriteriaNotMet = (Action) Delegate.Combine(_OnCriteriaNotMet, value);
	        }
	        remove
	        {
	            _OnCriteriaNotMet = (Action) Delegate.Remove(_OnCriteriaNotMet, value);
	        }
	    }

	    protected void RaisePendingDialogDisplay()
	    {
	        if (_OnPendingDialogDisplay != null)
	            _OnPendingDialogDisplay();
	    }

	    protected void RaiseCriteriaMet()
	    {
	        if (_OnCriteriaMet != null)
	            _OnCriteriaMet();
	    }

	    protected void RaiseCriteriaNotMet()
	    {
	        if (_OnCriteriaNotMet != null)
	            _OnCriteriaNotMet();
	    }

        public abstract void Init(bool preCoppa, ComplianceLevel level);

        public abstract void Close();

        public abstract void ShowUI();
    }
}
