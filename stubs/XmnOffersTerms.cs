// Stand-in for the XmnOffersTerms binding (the terms and age verification dialog and the offers
// wall): only the members the game calls. The desktop shows neither: the verification answers that
// the criteria are met, and the offers wall shows nothing.
using System.Diagnostics;
using Foundation;

namespace XmnOffersTerms
{
    public class XmnTermsWrapperDelegate : NSObject
    {
        public virtual void AgeVerificationCriteriaMet(XmnTermsWrapper wrapper) { }

        public virtual void AgeVerificationCriteriaNotMet(XmnTermsWrapper wrapper) { }

        public virtual void AgeVerificationPendingDialogDisplay(XmnTermsWrapper wrapper) { }
    }

    public class XmnTermsWrapper : NSObject
    {
        XmnTermsWrapperDelegate _delegate;
        bool _isOpen;

        public void Init(bool preCoppa, uint complianceLevel, XmnTermsWrapperDelegate wrapperDelegate)
        {
            _delegate = wrapperDelegate;
            _isOpen = true;
        }

        public void PerformVerificationRequest()
        {
            MainThread.Post(() =>
            {
                if (_isOpen)
                    _delegate.AgeVerificationCriteriaMet(this);
            });
        }

        public void CloseAllSessions()
        {
            _isOpen = false;
        }
    }

    public class XmnOffersWrapper : NSObject
    {
        string _theme;

        public void InitWithTheme(string theme)
        {
            _theme = theme;
        }

        public void ShowOffers()
        {
            Debug.WriteLine("[Offers] no offers to show (" + _theme + ")");
        }

        public void HideOffers()
        {
            Debug.WriteLine("[Offers] hidden (" + _theme + ")");
        }

        public void CloseOffersSession()
        {
            _theme = null;
        }
    }
}
