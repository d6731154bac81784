namespace ObbeNor.ShopApp.Droid.GoServiceNoSSL {

    /// <remarks/>
    public partial class authorizationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public authorizationCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getUserInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getUserInfoCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getProfileUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getProfileUserCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getStreetsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getStreetsCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class checkUserAuthorizationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public checkUserAuthorizationCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class sendMessageToOperatorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public sendMessageToOperatorCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getChatIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getChatIdCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getChatHistoryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getChatHistoryCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class addUserInformationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public addUserInformationCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class remindPasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public remindPasswordCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class submitRegistrationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public submitRegistrationCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class updateUserProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public updateUserProfileCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class createUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public createUserCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getCurrentZoneDeliveryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getCurrentZoneDeliveryCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getZoneDeliveyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getZoneDeliveyCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getListDeliveryTimeZoneCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getListDeliveryTimeZoneCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class hasActiveSessionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public hasActiveSessionsCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class finishWorkingDayCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public finishWorkingDayCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class loadDataDeliveryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public loadDataDeliveryCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class setStatusReturOrderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public setStatusReturOrderCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class changeDeliveryDateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public changeDeliveryDateCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class beginDeliveryForTimeZoneCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public beginDeliveryForTimeZoneCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class сlearBadgeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public сlearBadgeCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class changeStatusOrderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public changeStatusOrderCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class changePasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public changePasswordCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getListCourierCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getListCourierCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class classQualityServiceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public classQualityServiceCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getClassQualityServiceListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getClassQualityServiceListCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getOrderInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getOrderInfoCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getListOrdersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getListOrdersCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getFullListOrdersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getFullListOrdersCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getListCodeErrorsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getListCodeErrorsCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class createOrderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public createOrderCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class createOrderForExternalCompanyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public createOrderForExternalCompanyCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getListGadgetIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getListGadgetIdCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class addDeviceIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public addDeviceIdCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class createOrderToReturnCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public createOrderToReturnCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getListOfCallsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getListOfCallsCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getStatusOrderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getStatusOrderCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class sendSMSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public sendSMSCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class authorizationSocialNetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public authorizationSocialNetCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getClassQualityPaymentServiceListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getClassQualityPaymentServiceListCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class classQualityPaymentServiceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public classQualityPaymentServiceCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class endSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public endSessionCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getReasonStatusListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getReasonStatusListCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getMerchantPaymentInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getMerchantPaymentInfoCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class partialFailureCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public partialFailureCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class fullFailureCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public fullFailureCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class getPartListOrdersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public getPartListOrdersCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    public partial class addProblemForOrderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        public addProblemForOrderCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }
}
