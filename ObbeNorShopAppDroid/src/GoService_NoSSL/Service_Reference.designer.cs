using ObbeNor.ShopApp.Droid.GoServiceNoSSL;
namespace ObbeNor.ShopApp.Droid.GoService_NoSSL {
    /// <remarks/>
    public delegate void authorizationCompletedEventHandler(object sender, authorizationCompletedEventArgs args);
    /// <remarks/>
    public delegate void getUserInfoCompletedEventHandler(object sender, getUserInfoCompletedEventArgs args);
    /// <remarks/>
    public delegate void getProfileUserCompletedEventHandler(object sender, getProfileUserCompletedEventArgs args);
    /// <remarks/>
    public delegate void getStreetsCompletedEventHandler(object sender, getStreetsCompletedEventArgs args);
    /// <remarks/>
    public delegate void checkUserAuthorizationCompletedEventHandler(object sender, checkUserAuthorizationCompletedEventArgs args);
    /// <remarks/>
    public delegate void sendMessageToOperatorCompletedEventHandler(object sender, sendMessageToOperatorCompletedEventArgs args);
    /// <remarks/>
    public delegate void getChatIdCompletedEventHandler(object sender, getChatIdCompletedEventArgs args);
    /// <remarks/>
    public delegate void getChatHistoryCompletedEventHandler(object sender, getChatHistoryCompletedEventArgs args);
    /// <remarks/>
    public delegate void addUserInformationCompletedEventHandler(object sender, addUserInformationCompletedEventArgs args);
    /// <remarks/>
    public delegate void remindPasswordCompletedEventHandler(object sender, remindPasswordCompletedEventArgs args);
    /// <remarks/>
    public delegate void submitRegistrationCompletedEventHandler(object sender, submitRegistrationCompletedEventArgs args);
    /// <remarks/>
    public delegate void updateUserProfileCompletedEventHandler(object sender, updateUserProfileCompletedEventArgs args);
    /// <remarks/>
    public delegate void createUserCompletedEventHandler(object sender, createUserCompletedEventArgs args);
    /// <remarks/>
    public delegate void getCurrentZoneDeliveryCompletedEventHandler(object sender, getCurrentZoneDeliveryCompletedEventArgs args);
    /// <remarks/>
    public delegate void getListDeliveryTimeZoneCompletedEventHandler(object sender, getListDeliveryTimeZoneCompletedEventArgs args);
    /// <remarks/>
    public delegate void hasActiveSessionsCompletedEventHandler(object sender, hasActiveSessionsCompletedEventArgs args);
    /// <remarks/>
    public delegate void finishWorkingDayCompletedEventHandler(object sender, finishWorkingDayCompletedEventArgs args);
    /// <remarks/>
    public delegate void loadDataDeliveryCompletedEventHandler(object sender, loadDataDeliveryCompletedEventArgs args);
    /// <remarks/>
    public delegate void changeDeliveryDateCompletedEventHandler(object sender, changeDeliveryDateCompletedEventArgs args);
    /// <remarks/>
    public delegate void beginDeliveryForTimeZoneCompletedEventHandler(object sender, beginDeliveryForTimeZoneCompletedEventArgs args);
    /// <remarks/>
    public delegate void сlearBadgeCompletedEventHandler(object sender, сlearBadgeCompletedEventArgs args);
    /// <remarks/>
    public delegate void changeStatusOrderCompletedEventHandler(object sender, changeStatusOrderCompletedEventArgs args);
    /// <remarks/>
    public delegate void changePasswordCompletedEventHandler(object sender, changePasswordCompletedEventArgs args);
    /// <remarks/>
    public delegate void getListCourierCompletedEventHandler(object sender, getListCourierCompletedEventArgs args);
    /// <remarks/>
    public delegate void classQualityServiceCompletedEventHandler(object sender, classQualityServiceCompletedEventArgs args);
    /// <remarks/>
    public delegate void getClassQualityServiceListCompletedEventHandler(object sender, getClassQualityServiceListCompletedEventArgs args);
    /// <remarks/>
    public delegate void getOrderInfoCompletedEventHandler(object sender, getOrderInfoCompletedEventArgs args);
    /// <remarks/>
    public delegate void getListOrdersCompletedEventHandler(object sender, getListOrdersCompletedEventArgs args);
    /// <remarks/>
    public delegate void getFullListOrdersCompletedEventHandler(object sender, getFullListOrdersCompletedEventArgs args);
    /// <remarks/>
    public delegate void getListCodeErrorsCompletedEventHandler(object sender, getListCodeErrorsCompletedEventArgs args);
    /// <remarks/>
    public delegate void createOrderCompletedEventHandler(object sender, createOrderCompletedEventArgs args);
    /// <remarks/>
    public delegate void getListGadgetIdCompletedEventHandler(object sender, getListGadgetIdCompletedEventArgs args);
    /// <remarks/>
    public delegate void addDeviceIdCompletedEventHandler(object sender, addDeviceIdCompletedEventArgs args);
    /// <remarks/>
    public delegate void createOrderToReturnCompletedEventHandler(object sender, createOrderToReturnCompletedEventArgs args);
    /// <remarks/>
    public delegate void getStatusOrderCompletedEventHandler(object sender, getStatusOrderCompletedEventArgs args);
    /// <remarks/>
    public delegate void sendSMSCompletedEventHandler(object sender, sendSMSCompletedEventArgs args);
    /// <remarks/>
    public delegate void authorizationSocialNetCompletedEventHandler(object sender, authorizationSocialNetCompletedEventArgs args);
    /// <remarks/>
    public delegate void getClassQualityPaymentServiceListCompletedEventHandler(object sender, getClassQualityPaymentServiceListCompletedEventArgs args);
    /// <remarks/>
    public delegate void classQualityPaymentServiceCompletedEventHandler(object sender, classQualityPaymentServiceCompletedEventArgs args);
    /// <remarks/>
    public delegate void endSessionCompletedEventHandler(object sender, endSessionCompletedEventArgs args);
    /// <remarks/>
    public delegate void getReasonStatusListCompletedEventHandler(object sender, getReasonStatusListCompletedEventArgs args);
    /// <remarks/>
    public delegate void getMerchantPaymentInfoCompletedEventHandler(object sender, getMerchantPaymentInfoCompletedEventArgs args);
    /// <remarks/>
    public delegate void partialFailureCompletedEventHandler(object sender, partialFailureCompletedEventArgs args);
    /// <remarks/>
    public delegate void fullFailureCompletedEventHandler(object sender, fullFailureCompletedEventArgs args);
}
