/*
 * Shows one sensor event as an expandable list item and lets the user add a comment, dismiss the
 * event or request support. Each action builds an EventLogCommentRequest from the entry text and
 * the event's first log ID, then runs the matching bound command. The view itself does not talk to
 * any service for these actions. Selecting the item also asks the containing list to re-measure,
 * and the event data decides the image automation ID and whether the request-support button is
 * shown.
 */
using System;
using System.Linq;
using System.Windows.Input;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using WELLATO.XForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Command = Xamarin.Forms.Command;
using Entry = Xamarin.Forms.Entry;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventView : ExpandableControl
    {
       private const string EventLogImage = "EventLogImage";

       public EventView()
       {
          InitializeComponent();

          // Pressing return posts the comment, and losing focus only hides the keyboard.
          LogEntry.Completed += OnLogEntryCompleted;
          LogEntry.Unfocused += OnLogEntryLostFocus;

          SelectedChanged += OnSelected;
       }

       /// <summary>
       /// The grandparent is resized because a row that expands or collapses changes height. The
       /// relative time is hidden while the row is expanded.
       /// </summary>
       private void OnSelected(bool isSelected)
       {
          (Parent.Parent as DynamicListView)?.ForceUpdateSize();
          timeAgoLabel.IsVisible = !isSelected;
       }

       private void OnLogEntryCompleted(object sender, EventArgs e)
       {
          // The text is read before the request is built, so clearing the entry afterwards does
          // not change the posted comment.
          var enteredText = (sender as Xamarin.Forms.Entry).Text;

          var request = new EventLogCommentRequest()
          {
             Comment = enteredText,
             EventLogID = EventLog.EventLogIDList?.FirstOrDefault() ?? -1
          };

          this.PostCommentCommand.Execute(request);

          (sender as Xamarin.Forms.Entry).Text = "";
       }

       private void OnLogEntryLostFocus(object sender, EventArgs e)
       {
          _keyboardDismissService.DismissKeyboard();
       }

       private void OnDismissTapped(object sender, EventArgs e)
       {
          var request = new EventLogCommentRequest()
          {
             Comment = LogEntry.Text,
             EventLogID = EventLog.EventLogIDList?.FirstOrDefault() ?? -1
          };

          // The entry text is left as it is after a dismiss, unlike the other two actions.
          DismissEventLog.Execute(request);
       }

       private void OnRequestSupportTapped(object sender, EventArgs e)
       {
          var request = new EventLogCommentRequest()
          {
             Comment = LogEntry.Text,
             EventLogID = EventLog.EventLogIDList?.FirstOrDefault() ?? -1
          };

          // The entry is cleared before the command runs, because the request already holds its
          // own copy of the text.
          LogEntry.Text = "";
          RequestSupport.Execute(request);
       }

       private void UpdateAutomationId(EventLogResponse eventLogResponse)
       {
          // The ID is set only the first time. If EventTypeName is null, the ID is just the
          // prefix.
          if (eventImage.AutomationId == null)
          {
             eventImage.AutomationId = EventLogImage + eventLogResponse?.EventTypeName;
          }
       }

       private void UpdateRequestSupportButtonVisibility(EventLogResponse eventLogResponse)
       {
          // True only when the event type is Alarms or Alerts and the configuration enables
          // request support. Any other event type hides the button.
          IsAlertOrAlarm = (eventLogResponse.EventTypeID == EventLogType.Alarms || eventLogResponse.EventTypeID == EventLogType.Alerts) && Configuration.IsRequestSupportEnabled;
       }

       private void UpdateParameters(EventLogResponse eventLogResponse)
       {
          UpdateAutomationId(eventLogResponse);
          UpdateRequestSupportButtonVisibility(eventLogResponse);
       }

       #region Properties and Bindable Properties

       /// <summary>
       /// These properties wrap bindable properties, so their values are stored and bound through
       /// GetValue and SetValue rather than in fields.
       /// </summary>
       public ICommand PostCommentCommand
       {
          get { return (ICommand)GetValue(PostCommentCommandProperty); }
          set { SetValue(PostCommentCommandProperty, value); }
       }

       public ICommand DismissEventLog
       {
          get { return (ICommand)GetValue(DismissEventLogProperty); }
          set { SetValue(DismissEventLogProperty, value); }
       }

       public ICommand IgnoreEventLog
       {
          get { return (ICommand)GetValue(IgnoreEventLogProperty); }
          set { SetValue(IgnoreEventLogProperty, value); }
       }
       public ICommand RequestSupport
       {
          get
          {
             return (ICommand)GetValue(RequestSupportProperty);
          }
          set
          {
             SetValue(RequestSupportProperty, value);
          }
       }

       public bool IsEditable
       {
          get { return (bool)GetValue(IsEditableProperty); }
          set { SetValue(IsEditableProperty, value); }
       }

       public bool IsAlertOrAlarm
       {
          get { return (bool)GetValue(IsAlertOrAlarmProperty); }
          set { SetValue(IsAlertOrAlarmProperty, value); }
       }
       public EventLogResponse EventLog
       {
          get { return (EventLogResponse)GetValue(EventLogProperty); }
          set { SetValue(EventLogProperty, value); }
       }

       #endregion
    }
}
