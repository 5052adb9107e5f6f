/*
 * Connects an electronic scale on a serial port and keeps its port settings. The static
 * constructor opens the saved port, SaveAndInit stores new settings and reopens, and Open and
 * Close swap the single SerialPort under _lock. Received text builds up in _buffer until a line
 * break arrives. Each complete line is then searched for a number, and DataReceived fires once per
 * number, outside the lock. Close clears the buffer, so a partial line from an old port is never
 * joined to data from a new one.
 */
using NLog;
using System;
using System.Globalization;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Windows;

namespace TELREBEX.Client.Utils
{
    /// <summary>
    /// 电子秤串口设置
    /// </summary>
    [Serializable]
    public class ElectronicBalanceSetting
    {
        public string PortName { get; set; }
        public int? BaudRate { get; set; }
        /// <summary>
        /// A new setting defaults to 8 data bits; a deserialized one keeps its stored value.
        /// </summary>
        public int DataBits { get; set; } = 8;
    }

    /// <summary>
    /// The serial-port scale. Each text line the scale sends is read as a weight (its first signed
    /// decimal number) and raised through DataReceived, on the port's reading thread. The port
    /// saved through SaveAndInit is opened when the class is first used.
    /// </summary>
    public static class ElectronicBalanceSerialPort
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Allows spaces between the sign and the digits, as in "- 1.25"; they are stripped before
        /// parsing.
        /// </summary>
        private static readonly Regex _number = new Regex(@"[-+]?\s*\d+(\.\d+)?");
        /// <summary>
        /// Guards _port and _buffer, which Open and Close touch on the caller's thread and
        /// Port_DataReceived touches on the port's thread.
        /// </summary>
        private static readonly object _lock = new object();
        private static SerialPort _port;
        private static string _buffer = "";

        public static event Action<decimal> DataReceived;

        /// <summary>
        /// The static constructor presets these from the saved setting. After that they change only
        /// after a successful open, or in SaveAndInit when it just closes, so a failed open leaves
        /// the earlier values.
        /// </summary>
        public static string PortName { get; private set; }
        public static int? BaudRate { get; private set; }

        static ElectronicBalanceSerialPort()
        {
            try
            {
                ElectronicBalanceSetting setting = SerializeUtils.Get<ElectronicBalanceSetting>();
                if (setting != null)
                {
                    PortName = setting.PortName;
                    BaudRate = setting.BaudRate;
                    if (!string.IsNullOrEmpty(setting.PortName) && setting.BaudRate != null)
                    {
                        // A failure here is only logged, never shown, because this runs during
                        // type initialization.
                        Open(setting.PortName, setting.BaudRate.Value, setting.DataBits);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "电子秤串口打开失败");
            }
        }

        /// <summary>
        /// Closes the current port and opens portName at baudRate (no parity, one stop bit). A
        /// port that cannot be opened is reported in a message box.
        /// </summary>
        public static void Init(string portName, int baudRate, int dataBits)
        {
            try
            {
                Open(portName, baudRate, dataBits);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "电子秤串口打开失败");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Saves the port settings and opens the port; without a port name or baud rate the port is
        /// only closed.
        /// </summary>
        public static void SaveAndInit(string portName, int? baudRate, int dataBits)
        {
            ElectronicBalanceSetting setting = SerializeUtils.Get<ElectronicBalanceSetting>() ?? new ElectronicBalanceSetting();
            setting.PortName = portName;
            setting.BaudRate = baudRate;
            setting.DataBits = dataBits;
            // The edited instance is put back into the cache so that Save finds and writes it.
            SerializeUtils.dic[typeof(ElectronicBalanceSetting)] = setting;
            SerializeUtils.Save<ElectronicBalanceSetting>();
            if (string.IsNullOrEmpty(portName) || baudRate == null)
            {
                Close();
                // Close does not touch these, so they are set here to reflect the cleared
                // settings.
                PortName = portName;
                BaudRate = baudRate;
                return;
            }
            Init(portName, baudRate.Value, dataBits);
        }

        private static void Open(string portName, int baudRate, int dataBits)
        {
            lock (_lock)
            {
                // The lock is re-entrant, so Close can take it again; the old port is closed
                // before a new one is built.
                Close();
                SerialPort port = new SerialPort(portName, baudRate, Parity.None, dataBits, StopBits.One);
                port.DataReceived += Port_DataReceived;
                port.Open();
                PortName = portName;
                BaudRate = baudRate;
                _port = port;
            }
        }

        private static void Close()
        {
            lock (_lock)
            {
                if (_port != null)
                {
                    _port.DataReceived -= Port_DataReceived;
                    _port.Close();
                    _port = null;
                }
                _buffer = "";
            }
        }

        private static void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            string[] lines;
            lock (_lock)
            {
                SerialPort port = sender as SerialPort;
                // Drops events from a port that has since been replaced or closed.
                if (port == null || port != _port || !port.IsOpen)
                {
                    return;
                }
                _buffer += port.ReadExisting();
                int end = _buffer.LastIndexOfAny(new[] { '\r', '\n' });
                if (end < 0)
                {
                    return;
                }
                lines = _buffer.Substring(0, end).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                _buffer = _buffer.Substring(end + 1);
            }
            foreach (string line in lines)
            {
                Match match = _number.Match(line);
                // Invariant culture with NumberStyles.Float reads '.' as the decimal point
                // whatever the system locale. A line such as "+ 1.250kg" gives 1.250, and a line
                // without digits raises nothing.
                if (match.Success && decimal.TryParse(Regex.Replace(match.Value, @"\s", ""), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal weight))
                {
                    DataReceived?.Invoke(weight);
                }
            }
        }
    }
}
