/*
 * Passes age verification to the native XmnTermsWrapper. Init creates the wrapper with the
 * preCoppa flag and the compliance level and must run first. ShowUI and Close run on the main
 * thread, and the wrapper's delegate reports the outcome back through the two Complete methods.
 */
using System;
using Foundation;
using Microsoft.Xna.Framework;
using XmnOffersTerms;


namespace ParkingMania.Services
{
    class TermsIOS : ITerms
    {
        private XmnTermsWrapper _termsWrapper;
        private XmnTermsWrapperDelegate _termsWrapperDelegate;

        public TermsIOS()
        {
        }

        void InvokeOnMainThread(Action action)
        {
            Game.Instance.InvokeOnMainThread(action);
        }

        void CompleteWithSuccess()
        {
            RaiseCriteriaMet();
        }

        void CompleteWithError()
        {
            RaisePendingDialogDisplay();
        }

        public override void Init(bool preCoppa, ITerms.ComplianceLevel level)
        {
            _termsWrapper = new XmnTermsWrapper();
            _termsWrapperDelegate = new TermsWrapperDelegate(this);

            // The compliance level enum is passed as its numeric value.
            _termsWrapper.Init(preCoppa, (uint)level, _termsWrapperDelegate);
        }

        public override void Close()
        {
            InvokeOnMainThread(() => _termsWrapper.CloseAllSessions());
        }

        public override void ShowUI()
        {
            InvokeOnMainThread(() => _termsWrapper.PerformVerificationRequest());
        }


        class TermsWrapperDelegate : XmnTermsWrapperDelegate
        {
            TermsIOS _terms;
            bool _isDialogPending;

            public TermsWrapperDelegate(TermsIOS terms)
            {
                _terms = terms;                
            }

            public override void AgeVerificationCriteriaMet(XmnTermsWrapper wrapper)
            {
                _terms.CompleteWithSuccess();
            }

            /// <summary>
            /// Criteria not met also completes with success, so both verification outcomes raise
            /// the criteria-met event; only a pending dialog raises the other event.
            /// </summary>
            public override void AgeVerificationCriteriaNotMet(XmnTermsWrapper wrapper)
            {
                _terms.CompleteWithSuccess();
            }

            public override void AgeVerificationPendingDialogDisplay(XmnTermsWrapper wrapper)
            {
                _terms.CompleteWithError();
            }
        }
    }
}
