/*
 * Sets up the serial-port scale and shows its live readings. Test and Save pass the chosen port
 * and baud rate to ElectronicBalanceSerialPort. Its DataReceived event calls Receive, which
 * updates Weight and Config, sets IsWorking and records the time of the reading. A one-second
 * timer clears IsWorking once more than a second passes without a reading, so IsWorking shows
 * whether weights are still coming in.
 */
using TELREBEX.Client.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.IO.Ports;
using System.Timers;
using System.Windows;

namespace TELREBEX.Client.ViewModels.Sys.SystemSetting
{
    public class ElectronicBalanceViewModel : NotificationObject
    {
        public ElectronicBalanceViewModel()
        {
            SaveCommand = new DelegateCommand(Save);
            TestCommand = new DelegateCommand(Test);

            // A System.Timers.Timer raises Elapsed on a thread-pool thread, so the IsWorking
            // change from TimerElapsed is raised there and not on the UI thread.
            Timer timer = new Timer();
            timer.Elapsed += new ElapsedEventHandler(TimerElapsed);
            timer.Interval = 1000;
            timer.AutoReset = true;
            timer.Enabled = true;

            // Each reading from the port arrives through Receive.
            ElectronicBalanceSerialPort.DataReceived += Receive;
        }

        #region 命令
        public DelegateCommand SaveCommand { private set; get; }
        public DelegateCommand TestCommand { private set; get; }
        #endregion
        /// <summary>
        /// Read from the system on every get, so ports attached later show up once the list is
        /// bound again.
        /// </summary>
        public string[] SerialPortList
        {
            get { return SerialPort.GetPortNames(); }
        }
        public string[] BaudRateList
        {
            get { return new string[] { "9600", "4800", "2400", "1200" }; }
        }
        public string[] SpecificationList
        {
            get { return new string[] { "RS_232" }; }
        }
        private string _portName;
        public string PortName
        {
            get { return _portName; }
            set
            {
                _portName = value;
                this.RaisePropertyChanged("PortName");
            }
        }
        private int? _baudRate;
        public int? BaudRate
        {
            get { return _baudRate; }
            set
            {
                _baudRate = value;
                this.RaisePropertyChanged("BaudRate");
            }
        }
        private decimal _weight;
        public decimal Weight
        {
            get { return _weight; }
            set
            {
                _weight = value;
                this.RaisePropertyChanged("Weight");
            }
        }
        private string _config;
        public string Config
        {
            get { return _config; }
            set
            {
                _config = value;
                this.RaisePropertyChanged("Config");
            }
        }
        private bool _isWorking = false;
        public bool IsWorking
        {
            get { return _isWorking; }
            set
            {
                _isWorking = value;
                this.RaisePropertyChanged("IsWorking");
            }
        }

        private System.DateTime _lastTime = System.DateTime.Now;
            
        /// <summary>
        /// Config shows the port's own settings as name|baud, for example "COM3|9600". _lastTime is
        /// then reset so the timer does not clear IsWorking.
        /// </summary>
        public void Receive(decimal weight)
        {
            Weight = weight;

            Config = ElectronicBalanceSerialPort.PortName + "|" + ElectronicBalanceSerialPort.BaudRate;
            if (!IsWorking)
            {
                IsWorking = true;
            }
            _lastTime = System.DateTime.Now;
        }
              
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            var span = System.DateTime.Now.Subtract(_lastTime);

            // The gap is built from the Seconds and Milliseconds parts of the span; for example,
            // 1.5 s gives 1000 + 500 = 1500, which is over 1000, so IsWorking becomes false.
            if (span.Seconds * 1000 + span.Milliseconds > 1000)
            {
                IsWorking = false;
            }    
        }
        public void Test()
        {
            // Applies the choice to the port only when both a port and a baud rate are chosen;
            // Config then shows what the port took.
            if (PortName != null && BaudRate != null)
            {
                ElectronicBalanceSerialPort.Init(PortName, (int)BaudRate, 8);
                Config = ElectronicBalanceSerialPort.PortName + "|" + ElectronicBalanceSerialPort.BaudRate;
            }
        }
        public void Save()
        {
            try
            {
                // Passes the current choice, which may still be null, to SaveAndInit; any
                // exception it throws is shown in a message box.
                ElectronicBalanceSerialPort.SaveAndInit(PortName, BaudRate, 8);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
