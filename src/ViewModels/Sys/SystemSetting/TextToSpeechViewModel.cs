/*
 * View model for a text-to-speech settings screen. The constructor loads a SpeechSettingModel
 * through SerializeUtils. QueryCommand fills a voice list from the installed voices, ListenCommand
 * plays a sample phrase with the chosen voice and speed, and SaveCommand persists the settings.
 * One SpeechSynthesizer is shared by voice lookup and playback. Listen and Save show failures in a
 * message box instead of throwing.
 */
using TELREBEX.Client.Models.Settings;
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.ViewModels.Sys.SystemSetting
{
    public class TextToSpeechViewModel : NotificationObject
    {
        #region
        private ObservableCollection<string> _voiceList;

        private SpeechSettingModel _speechSettingModel;

        private string _testListenText;

        public DelegateCommand SaveCommand { get; private set; }

        public DelegateCommand ListenCommand { get; private set; }

        public DelegateCommand QueryCommand { get; private set; }

        /// <summary>
        /// Shared by InitVoice and Listen; the Rate and voice set in Listen stay on this instance
        /// between calls.
        /// </summary>
        private SpeechSynthesizer speak = new SpeechSynthesizer();

        #endregion

        public TextToSpeechViewModel()
        {
            SaveCommand = new DelegateCommand(Save);
            ListenCommand = new DelegateCommand(Listen);
            QueryCommand = new DelegateCommand(InitVoice);

            // Listen reads Speed and Voice from this instance, so it must be non-null before
            // ListenCommand runs.
            SpeechSettingModel = SerializeUtils.Get<SpeechSettingModel>();

            TestListenText = Language.Get("Lang.SpeechTestContent");
        }


        /// <summary>
        /// 语音列表
        /// </summary>
        public ObservableCollection<string> VoiceList
        {
            get { return _voiceList; }
            set
            {
                _voiceList = value;
                this.RaisePropertyChanged("VoiceList");

            }
        }

        /// <summary>
        /// 读取缓存数据
        /// </summary>
        public SpeechSettingModel SpeechSettingModel
        {
            get { return _speechSettingModel; }
            set
            {
                _speechSettingModel = value;
                this.RaisePropertyChanged("SpeechSettingModel");
            }
        }

        public string TestListenText
        {
            get { return _testListenText; }
            set
            {
                _testListenText = value;
                this.RaisePropertyChanged("TestListenText");
            }
        }

        /// <summary>
        /// 初始化语音列表
        /// </summary>
        private void InitVoice()
        {
            try
            {
                // A new collection is assigned first so the bound list gets the change
                // notification; items added afterwards reach the view through ObservableCollection
                // events.
                VoiceList = new ObservableCollection<string>();
                // Only voices for the installed UI culture are queried, and disabled ones are
                // skipped, so the list may end up empty.
                ReadOnlyCollection<InstalledVoice> voices = speak.GetInstalledVoices(CultureInfo.InstalledUICulture);
                foreach (var v in voices)
                {
                    if (v.Enabled)
                        VoiceList.Add(v.VoiceInfo.Name);

                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        public void Save()
        {
            try
            {
                SerializeUtils.Save<SpeechSettingModel>();
                // After saving, the entry for the settings type in the shared dictionary is set to
                // null, and only if it is present.
                Dictionary<Type, object> dic = SerializeUtils.dic;
                if (dic.ContainsKey(typeof(SpeechSettingModel)))
                    dic[typeof(SpeechSettingModel)] = null;
                MessageBox.Show(Language.Get("Lang.SaveSuccess"));
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        public void Listen()
        {
            try
            {
                // SpeechSynthesizer.Rate accepts -10 to 10 and Volume 0 to 100; an out-of-range
                // Speed throws, and the catch below reports it.
                speak.Rate = SpeechSettingModel.Speed;
                speak.Volume = 100;
                // SelectVoice throws if the name is not an installed, enabled voice. Speak is
                // synchronous and blocks the calling thread until playback ends.
                speak.SelectVoice(SpeechSettingModel.Voice);
                speak.Speak(TestListenText);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
    }
}
