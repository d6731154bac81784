/*
 * Event-argument types for the completion events of the service's asynchronous calls, one type for
 * each call. Each constructor hands the call's exception, its cancellation flag and the caller's
 * state to AsyncCompletedEventArgs, which exposes them as Error, Cancelled and UserState. A
 * handler should check Error and Cancelled first. RaiseExceptionIfNecessary throws a
 * TargetInvocationException wrapping Error when Error is set, and an InvalidOperationException
 * when the call was cancelled.
 */
using System;
using System.ComponentModel;

namespace ObbeNor.ShopApp.Droid.GoServiceNoSSL {
    public partial class authorizationCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// exception is null when the call succeeded. userState is the object the caller passed
        /// when starting the call, given back unchanged so a handler can tell overlapping calls
        /// apart.
        /// </summary>
        public authorizationCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getUserInfoCompletedEventArgs : AsyncCompletedEventArgs {
        public getUserInfoCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getProfileUserCompletedEventArgs : AsyncCompletedEventArgs {
        public getProfileUserCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getStreetsCompletedEventArgs : AsyncCompletedEventArgs {
        public getStreetsCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class checkUserAuthorizationCompletedEventArgs : AsyncCompletedEventArgs {
        public checkUserAuthorizationCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class sendMessageToOperatorCompletedEventArgs : AsyncCompletedEventArgs {
        public sendMessageToOperatorCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getChatIdCompletedEventArgs : AsyncCompletedEventArgs {
        public getChatIdCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getChatHistoryCompletedEventArgs : AsyncCompletedEventArgs {
        public getChatHistoryCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class addUserInformationCompletedEventArgs : AsyncCompletedEventArgs {
        public addUserInformationCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class remindPasswordCompletedEventArgs : AsyncCompletedEventArgs {
        public remindPasswordCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class submitRegistrationCompletedEventArgs : AsyncCompletedEventArgs {
        public submitRegistrationCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class updateUserProfileCompletedEventArgs : AsyncCompletedEventArgs {
        public updateUserProfileCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class createUserCompletedEventArgs : AsyncCompletedEventArgs {
        public createUserCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getCurrentZoneDeliveryCompletedEventArgs : AsyncCompletedEventArgs {
        public getCurrentZoneDeliveryCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getZoneDeliveyCompletedEventArgs : AsyncCompletedEventArgs {
        public getZoneDeliveyCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getListDeliveryTimeZoneCompletedEventArgs : AsyncCompletedEventArgs {
        public getListDeliveryTimeZoneCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class hasActiveSessionsCompletedEventArgs : AsyncCompletedEventArgs {
        public hasActiveSessionsCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class finishWorkingDayCompletedEventArgs : AsyncCompletedEventArgs {
        public finishWorkingDayCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class loadDataDeliveryCompletedEventArgs : AsyncCompletedEventArgs {
        public loadDataDeliveryCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class setStatusReturOrderCompletedEventArgs : AsyncCompletedEventArgs {
        public setStatusReturOrderCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class changeDeliveryDateCompletedEventArgs : AsyncCompletedEventArgs {
        public changeDeliveryDateCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class beginDeliveryForTimeZoneCompletedEventArgs : AsyncCompletedEventArgs {
        public beginDeliveryForTimeZoneCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class сlearBadgeCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// The first letter of this name is the Cyrillic с, not the Latin c, so a search or
        /// reference typed with the Latin letter does not find this class.
        /// </summary>
        public сlearBadgeCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class changeStatusOrderCompletedEventArgs : AsyncCompletedEventArgs {
        public changeStatusOrderCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class changePasswordCompletedEventArgs : AsyncCompletedEventArgs {
        public changePasswordCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getListCourierCompletedEventArgs : AsyncCompletedEventArgs {
        public getListCourierCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class classQualityServiceCompletedEventArgs : AsyncCompletedEventArgs {
        public classQualityServiceCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getClassQualityServiceListCompletedEventArgs : AsyncCompletedEventArgs {
        public getClassQualityServiceListCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getOrderInfoCompletedEventArgs : AsyncCompletedEventArgs {
        public getOrderInfoCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getListOrdersCompletedEventArgs : AsyncCompletedEventArgs {
        public getListOrdersCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getFullListOrdersCompletedEventArgs : AsyncCompletedEventArgs {
        public getFullListOrdersCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getListCodeErrorsCompletedEventArgs : AsyncCompletedEventArgs {
        public getListCodeErrorsCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class createOrderCompletedEventArgs : AsyncCompletedEventArgs {
        public createOrderCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class createOrderForExternalCompanyCompletedEventArgs : AsyncCompletedEventArgs {
        public createOrderForExternalCompanyCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getListGadgetIdCompletedEventArgs : AsyncCompletedEventArgs {
        public getListGadgetIdCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class addDeviceIdCompletedEventArgs : AsyncCompletedEventArgs {
        public addDeviceIdCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class createOrderToReturnCompletedEventArgs : AsyncCompletedEventArgs {
        public createOrderToReturnCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getListOfCallsCompletedEventArgs : AsyncCompletedEventArgs {
        public getListOfCallsCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getStatusOrderCompletedEventArgs : AsyncCompletedEventArgs {
        public getStatusOrderCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class sendSMSCompletedEventArgs : AsyncCompletedEventArgs {
        public sendSMSCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class authorizationSocialNetCompletedEventArgs : AsyncCompletedEventArgs {
        public authorizationSocialNetCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getClassQualityPaymentServiceListCompletedEventArgs : AsyncCompletedEventArgs {
        public getClassQualityPaymentServiceListCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class classQualityPaymentServiceCompletedEventArgs : AsyncCompletedEventArgs {
        public classQualityPaymentServiceCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class endSessionCompletedEventArgs : AsyncCompletedEventArgs {
        public endSessionCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getReasonStatusListCompletedEventArgs : AsyncCompletedEventArgs {
        public getReasonStatusListCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getMerchantPaymentInfoCompletedEventArgs : AsyncCompletedEventArgs {
        public getMerchantPaymentInfoCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class partialFailureCompletedEventArgs : AsyncCompletedEventArgs {
        public partialFailureCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class fullFailureCompletedEventArgs : AsyncCompletedEventArgs {
        public fullFailureCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getPartListOrdersCompletedEventArgs : AsyncCompletedEventArgs {
        public getPartListOrdersCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class addProblemForOrderCompletedEventArgs : AsyncCompletedEventArgs {
        public addProblemForOrderCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
}
