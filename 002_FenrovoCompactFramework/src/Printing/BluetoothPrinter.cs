/*
 * Prints over a Bluetooth RFCOMM serial link. Connect resolves the device from its address, opens
 * a socket on the standard Serial Port Profile UUID and keeps it. The base class's buffered output
 * then reaches the printer through WriteSocket. Connection state is simply whether a socket is
 * held, and Disconnect or Dispose releases both the socket and the device object.
 */
using System;
using System.Linq;

using Android.Bluetooth;

using Java.Util;

using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Properties;

namespace Fenrovo.CompactFramework.Printing
{
    /// <summary>
    /// Impresora bluetooth usando conexión RFCOMM ("Serial port emulation").
    /// </summary>
    public class BluetoothPrinter : BasePrinter
    {
        /// <summary>
        /// Set by Connect and released by Disconnect or OnDispose; the socket's presence is what
        /// IsConnected reports.
        /// </summary>
        private BluetoothDevice _device;
        private BluetoothSocket _socket;
        private string _bluetoothAddress;
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="BluetoothPrinter"/> class.
        /// </summary>
        public BluetoothPrinter()
            : base()
        {
        }

        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _socket);
                DisposeHelper.DisposeAndNullify(ref _device);
            }
            
            base.OnDispose(disposing);
        }
        #endregion

        #region "IPrinter" implementation

        public override void Connect(string bluetoothAddress)
        {
            // Reconnecting first drops any previous socket and device so they are not left open.
            if (IsConnected)
            {
                Disconnect();
            }
            // DefaultAdapter is null on a device without Bluetooth; that case is reported the
            // same way as a disabled adapter.
            var adapter = BluetoothAdapter.DefaultAdapter;

            if (adapter == null || !adapter.IsEnabled)
            {
                throw new PrintingException(Fenrovo.CompactFramework.Properties.Resources.Printing_BluetoothNotStarted);
            }
            _bluetoothAddress = bluetoothAddress;
            _socket = null;
            _device = null;

            try
            {
                _device = adapter.GetRemoteDevice(_bluetoothAddress);
                // If the adapter yields no device, the bonded devices are searched for an address
                // match that ignores case.
                if (_device == null)
                {
                    _device = adapter.BondedDevices.FirstOrDefault(p => string.Compare(p.Address, bluetoothAddress, StringComparison.OrdinalIgnoreCase) == 0);
                }

                if (_device == null)
                {
                    throw new PrintingException(string.Format(Fenrovo.CompactFramework.Properties.Resources.Printing_DeviceNotFound, bluetoothAddress));
                }

                UUID uuid = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");

                // A bonded device is tried with a secure socket first. If creating or connecting
                // it fails, that socket is closed and an insecure one is tried, and a failure
                // there reaches the outer catch. Unbonded devices go straight to an insecure
                // socket.
                if (_device.BondState == Bond.Bonded)
                {
                    try
                    {
                        _socket = _device.CreateRfcommSocketToServiceRecord(uuid);
                        _socket.Connect();
                    }
                    catch
                    {
                        if (_socket != null)
                        {
                            _socket.Close();
                            _socket.Dispose();
                        }
                        _socket = _device.CreateInsecureRfcommSocketToServiceRecord(uuid);
                        _socket.Connect();
                    }
                }
                else // Bluetooth 2.0
                {
                    _socket = _device.CreateInsecureRfcommSocketToServiceRecord(uuid);
                    _socket.Connect();
                }
            }
            catch (PrintingException ex)
            {
                // PrintingExceptions, such as device not found, pass through unchanged without
                // cleanup. Any other error disconnects and is wrapped as a cannot-connect error
                // naming the address.
                throw ex;
            }
            catch (Exception ex)
            {
                Disconnect();
                throw new PrintingException(string.Format(Fenrovo.CompactFramework.Properties.Resources.Printing_CannotConnect, bluetoothAddress), ex);
            }
        }

        public override bool IsConnected
        {
            get
            {
                return _socket != null;
            }
        }

        public override void Disconnect()
        {
            if (_socket != null)
            {
                _socket.Close();
                _socket.Dispose();
                _socket = null;
            }
            if (_device != null)
            {
                _device.Dispose();
                _device = null;
            }
        }

        /// <summary>
        /// Any write error is rethrown as a PrintingException, with the original kept as the inner
        /// exception.
        /// </summary>
        protected override void WriteSocket(byte[] writeBuffer, int offset, int length)
        {
            try
            {
                _socket.OutputStream.Write(writeBuffer, offset, length);
            }
            catch (Exception ex)
            {
                throw new PrintingException(Fenrovo.CompactFramework.Properties.Resources.Printing_ErrorWrite, ex);
            }
        }
        #endregion

        /// <summary>
        /// Nos aseguramos de que se escriban los datos pendientes del buffer.
        /// </summary>
        public override void EndPrint()
        {
            // The base call writes the buffered job to the socket, and flushing afterwards pushes
            // it out of the stream.
            base.EndPrint();
            _socket.OutputStream.Flush();
        }
    }
}
