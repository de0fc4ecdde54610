/*
 * Wraps a TCP socket with background threads. Connect starts a thread that waits up to 5 seconds
 * for the connection and, on success, starts a background receive loop. Send writes bytes on a new
 * thread with the same timeout. Received chunks are raised through onReceive on the receive
 * thread, not Unity's main thread. Close stops the loop, aborts the receive thread unless Close is
 * called from it, and drops the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using System.Threading;

namespace VELNELIA.VALDEZO {

	public class SocketClient {

		public event CallBack onReceive;
		public delegate void CallBack(byte[] bytes);

		/// <summary>
		/// Reports false before Connect and after Close, since both leave m_Socket null.
		/// </summary>
		public bool connected { get { if(m_Socket == null)return false; else return m_Socket.Connected; }}
		public string ip { get; private set; }
		public int port { get; private set; }

		private bool m_Receive = false;
		private Socket m_Socket = null;
		private Thread m_ReceiveThread = null;

		public SocketClient(IPEndPoint ep){
			ip = ep.Address.ToString();
			port = ep.Port;
		}
		public SocketClient(string ip ,int port) {
			this.ip = ip;
			this.port = port;
		}
		public SocketClient(string ip, int port ,CallBack receive) {
			this.ip = ip;
			this.port = port;
			this.onReceive += receive;
		}

		private void ConnectCallback(IAsyncResult asyncConnect) {
			Debug.Log("链接成功");
		}

		private void SendCallback(IAsyncResult asyncSend) {
			Debug.Log("发送成功");
		}

		/// <summary>
		/// IPAddress.Parse runs on the caller's thread, so an unparsable ip throws from Connect
		/// itself. Only the wait for the connection runs on the new thread.
		/// </summary>
		public void Connect () {
			m_Socket = new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
			IPAddress addr = IPAddress.Parse(ip);
			IPEndPoint ep = new IPEndPoint(addr , port);
			Thread connectThread = new Thread (new ThreadStart (() => {
				try{
					IAsyncResult asyncConnect = m_Socket.BeginConnect(ep,new AsyncCallback(ConnectCallback),m_Socket);
					// WaitOne returns false once 5000 ms pass, and the socket is then closed. A
					// refused connection still completes in time, and the receive loop then closes
					// it at its first Connected check.
					bool success = asyncConnect.AsyncWaitHandle.WaitOne(5000, true);
					if (success) {
						m_Receive = true;
						m_ReceiveThread = new Thread(Receive);
						m_ReceiveThread.IsBackground = true;
						m_ReceiveThread.Start();
					} else {
						Close();
						Debug.Log("Connect Time Out!");
					}
				}catch (Exception e) {
					Debug.LogError("Content Exception：" + e.Message);
				}
			}));
			connectThread.Start();
		}

		/// <summary>
		/// Sending while not connected calls Close and drops the bytes.
		/// </summary>
		public void Send (byte[] bytes) {
			if(connected == false){
				Close();
				return;
			}
			Thread sendThread = new Thread(new ThreadStart(() => {
				try{
					IAsyncResult asyncSend = m_Socket.BeginSend(bytes, 0, bytes.Length, SocketFlags.None, new AsyncCallback(SendCallback), m_Socket);
					bool success = asyncSend.AsyncWaitHandle.WaitOne(5000, true);
					if (!success) {
						Debug.Log("Send Message Time Out!");
					}
				}catch (Exception e) {
					Debug.LogError("Send Message Exception：" + e.Message);
				}
			}));
			sendThread.Start();
		}

		private void Receive () {
			while(m_Receive) {
				if(m_Socket.Connected == false){
					Debug.Log("Failed to clientSocket server.");
					Close();
					break;
				}
				try {
					// Each read takes at most 1024 bytes and is trimmed to the received count. One
					// TCP message may therefore arrive split across callbacks or joined with
					// others in one.
					byte[] bytes = new byte[1024];
					int len = m_Socket.Receive(bytes);
					// A zero-length read means the peer closed the connection.
					if (len <= 0) {
						Close();
						break;
					}
					Array.Resize(ref bytes, len);
					if(onReceive != null){
						onReceive(bytes);
					}
				}catch(Exception e) {
					Debug.LogError("Failed to clientSocket error." + e);
					Close();
					break;
				}
			}
		}

		public void Close () {
			m_Receive = false;
			// The receive loop calls Close itself, so aborting is skipped in that case and the
			// loop leaves through its break.
			if (m_ReceiveThread != null && m_ReceiveThread != Thread.CurrentThread) {
				m_ReceiveThread.Abort();
			}
			if (m_Socket != null && m_Socket.Connected) {
				m_Socket.Shutdown(SocketShutdown.Both);
				m_Socket.Close();
			}
			m_Socket = null;
		}
	}

}
