/*
 * Backs a Prism dialog that shows a message with OK and close actions. Each bindable property
 * raises PropertyChanged only when its value really changes, so bound views refresh just for real
 * edits. The two commands end the dialog through RequestClose, and only the OK path hands a result
 * back to the caller. The dialog hooks do nothing, so the view model reads no parameters itself.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PropertyChanged;
using Prism.AppModel;
using Prism.Services.Dialogs;
using TelreRen.Helpers;
using Prism.Commands;
using TelreRen.Resources.Resx;
namespace TelreRen.ViewModels.PopUps
{
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    public class MessagePopUPViewModel : IDialogAware, IAutoInitialize, INotifyPropertyChanged
    {
        /// <summary>
        /// Both commands invoke this with the null-forgiving operator, so a subscriber such as
        /// Prism's dialog service must be attached before either command runs, or the call throws
        /// NullReferenceException.
        /// </summary>
        public event Action<IDialogParameters>? RequestClose;
        public event PropertyChangedEventHandler? PropertyChanged;

        private Helpers.MessageType messageType;
        public MessageType MessageType
        {
            get { return messageType; }
            set
            {
                // Same-value guard, repeated in every setter: assigning an unchanged value returns
                // early and raises no event.
                if (messageType == value)
                    return;

                messageType = value;
                OnPropertyChanged();
            }
        }

        private string title;
        public string Title
        {
            get { return title; }
            set
            {
                if (title == value)
                    return;

                title = value;
                OnPropertyChanged();
            }
        }

        private string message;
        public string Message
        {
            get { return message; }
            set
            {
                if (message == value)
                    return;

                message = value;
                OnPropertyChanged();
            }
        }

        private string okText;
        public string OkText
        {
            get { return okText; }
            set
            {
                if (okText == value)
                    return;

                okText = value;
                OnPropertyChanged();
            }
        }

        private string cancelText;
        public string CancelText
        {
            get { return cancelText; }
            set
            {
                if (cancelText == value)
                    return;

                cancelText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Qualified because the System import also brings in System.Action, which would make the
        /// bare name ambiguous.
        /// </summary>
        private Helpers.Action action;
        public Helpers.Action Action
        {
            get { return action; }
            set
            {
                if (action == value)
                    return;

                action = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand CloseCommand { get; }
        public DelegateCommand OkCommand { get; }

        public MessagePopUPViewModel()
        {
            CloseCommand = new DelegateCommand(() =>
            {
                // A null result signals a plain close, with nothing for the caller to read.
                RequestClose!(null);
            });

            OkCommand = new DelegateCommand(() =>
            {
                // The OK result holds one entry whose key and value are both the localized Ok
                // string, so a caller detects OK by checking for that key.
                RequestClose!(
                    new DialogParameters {
                        { GeneralMessagesResource.Ok, GeneralMessagesResource.Ok }
                    });
            });
        }

        /// <summary>
        /// Closing is never blocked.
        /// </summary>
        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        /// <summary>
        /// CallerMemberName supplies the calling member's name, so the Title setter raises "Title".
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        [SuppressPropertyChangedWarnings]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
