/*
 * Holds the data for one alert and reports the user's choice through the messenger hub. Init fills
 * the texts and the optional message type. Each command publishes an AlertActionCompleted that
 * carries this view model and a flag: true for confirm, false for cancel.
 */
using ObbeNor.ShopApp.Core.Models;
using ObbeNor.ShopApp.Core.Services;
using Cirrious.MvvmCross.ViewModels;
using System;

namespace ObbeNor.ShopApp.Core.ViewModels
{
    public class AlertViewModel : ViewModelBase
    {
        IMessengerHub _MessengerHub;

        public AlertViewModel(IMessengerHub messengerHub)
        {
            _MessengerHub = messengerHub;
        }

        public void Init(string title, string message, string messageType, string confirmTitle, string cancelTitle)
        {
            Title = title;
            Message = message;
            // Falls back to the localized OK text only when confirmTitle is null. An empty string
            // is kept as it is.
            ConfirmTitle = confirmTitle ?? GetLocalizedString("Common.OK");
            CancelTitle = cancelTitle;

            UserMessageType userMessageType = UserMessageType.Attention;
            // When parsing fails, including for a null messageType, MessageType is never assigned
            // and stays null. For example, "Attention" parses, while an unknown name leaves it
            // null.
            if (Enum.TryParse(messageType, out userMessageType))
            {
                MessageType = userMessageType;
            }

            // These checks run after the assignments, so a throw still leaves the properties
            // partly set.
            if (string.IsNullOrEmpty(title))
            {
                throw new ArgumentNullException("title");
            }

            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException("message");
            }
        }

        public string Title { get; private set; }
        public string Message { get; private set; }

        public UserMessageType? MessageType { get; private set; }

        public string ConfirmTitle { get; private set; }
        public string CancelTitle { get; private set; }

        public MvxCommand AlertActionConfirmed
        {
            get
            {
                // Each read of the property builds a new command object.
                return new MvxCommand(() => { _MessengerHub.Publish(new AlertActionCompleted(this, true)); });
            }
        }

        public MvxCommand AlertActionCancelled
        {
            get
            {
                return new MvxCommand(() => { _MessengerHub.Publish(new AlertActionCompleted(this, false)); });
            }
        }
    }
}
