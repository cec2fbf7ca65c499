 /*
  * Lists sync steps bound through SyncList and resizes its scroll area as the list changes. Once
  * the caller calls FinishSyncProcess, it shows an OK button and may start a timed self-close. A
  * tap on the popup sets a shared flag: a tap before FinishSyncProcess keeps the timer from
  * starting, and a tap after stops it. The back button is swallowed.
  */
 using System;
 using System.Collections.Generic;
 using System.Linq;
 using DRAVEVIO.SmartSensor.Logic.Contracts;
 using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
 using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
 using Rg.Plugins.Popup.Animations;
 using Xamarin.Forms;
 using Xamarin.Forms.Xaml;
 using ItemsControl = WELLATO.XForms.Controls.ItemsControl;
 
 namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
 {
     [XamlCompilation(XamlCompilationOptions.Compile)]
     public partial class SyncPopup : PopupBase, ISyncPopup
     {
         private static readonly TimeSpan AutoDismissDuration = TimeSpan.FromSeconds(2);
         public static readonly BindableProperty SyncListProperty = BindableProperty.Create(
             nameof(SyncList),
             typeof(IEnumerable<ISyncPopupItemModel>),
             typeof(SyncPopup),
             null,
             BindingMode.OneWay);
 
         /// <summary>
         /// Set by a tap and never cleared, so auto-close stays off for the rest of this popup's
         /// life.
         /// </summary>
         private bool _popupTapped;
 
         public SyncPopup(IEnumerable<ISyncPopupItemModel> itemList)
         {
             InitializeComponent();
             IsRequired = true;
             SyncList = itemList;
             // Both hooks rerun the height logic, so the scroll area follows items as they are
             // added or changed.
             list.ChildrenUpdated += OnListChildrenUpdated;
             list.PropertyChanged += OnListPropertyChanged;
         }
 
         public void FinishSyncProcess()
         {
             okButton.IsVisible = true;
             // Auto-close only when no step is still uploading or downloading and the user has
             // not tapped the popup.
             if (!SyncList.Any(p => p.State == JobStatus.Uploading || p.State == JobStatus.Downloading) && !_popupTapped)
             {
                 autoDismiss.IsVisible = true;
                 // The timer is started only here; if a tap stops it, the popup stays open until
                 // OK closes it.
                 autoDismiss.Start(AutoDismissDuration, () => Close());
             }
         }
 
         public void DisableAutoHide()
         {
             _popupTapped = true;
         }
 
         public IEnumerable<ISyncPopupItemModel> SyncList
         {
             get { return (IEnumerable<ISyncPopupItemModel>)GetValue(SyncListProperty); }
             set { SetValue(SyncListProperty, value); }
         }
 
         private void OnListPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
         {
             UpdateScrollViewHeight();
         }
 
         private void OnListChildrenUpdated(object sender, EventArgs e)
         {
             UpdateScrollViewHeight();
         }
 
         private void OnPopupTapped(object sender, EventArgs e)
         {
             DisableAutoHide();
             if (autoDismiss.IsVisible)
             {
                 autoDismiss.Stop();
                 autoDismiss.IsVisible = false;
             }
         }
 
         private void UpdateScrollViewHeight()
         {
             var contentSize = scroll.ContentSize;
             // Below 400 the scroll view is sized to the list's measured height, so short lists
             // leave no empty space. At 400 or more the height is left as is and the view scrolls
             // toward the bottom instead.
             if (contentSize.Height < 400)
             {
                 var size = list.Measure(scroll.Width, scroll.Height);
                 scroll.HeightRequest = size.Request.Height;
             }
             else
             {
                 var y = scroll.Content.Height;
                 if (scroll.Content.Height > scroll.Height && Device.RuntimePlatform == Device.iOS)
                 {
                     // On iOS, when the content is taller than the viewport, the offset is reduced
                     // by the viewport height minus 15. For example, content 600 and viewport 300
                     // give y = 600 - 285 = 315.
                     y -= scroll.Height - 15;
                 }
 
                 // The task is not awaited, so this method returns before the animated scroll
                 // ends.
                 scroll.ScrollToAsync(scroll.ScrollX, y, true);
             }
         }
 
         private void OnOkTapped(object sender, EventArgs e)
         {
             Close();
         }
 
         protected override bool OnBackButtonPressed()
         {
             // Returning true marks back presses as handled, so the popup cannot be dismissed that
             // way.
             return true;
         }
     }
 }
