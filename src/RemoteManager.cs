/*
 * Keeps one shared socket client, created and connected when the class is first used, and routes
 * its incoming data to OnReceive. Send makes sure a client exists and then yields each frame until
 * it reports connected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

namespace VELNELIA.VALDEZO {
	public static class RemoteManager {

		private static SocketClient m_SocketClient = null;

		public static IEnumerator Send(byte[] bytes){
			if(m_SocketClient == null){
				m_SocketClient = new SocketClient(string.Empty,0);
                m_SocketClient.onReceive += OnReceive;
                m_SocketClient.Connect();
            }
			while(m_SocketClient.connected == false){
				yield return new WaitForEndOfFrame();
			}
		}

		static RemoteManager(){
			m_SocketClient = new SocketClient(string.Empty,0);
			m_SocketClient.onReceive += OnReceive;
			m_SocketClient.Connect();
		}

		/// <summary>
		/// The first 30 bytes form the header and the rest is the body. For 50 bytes, that gives a
		/// 30-byte header and a 20-byte body. The header's characters are split as type 0–3,
		/// identifier 4–13, identity 14–23 and protocol 24–29. Input shorter than 30 bytes makes
		/// the body length negative, and the array allocation throws.
		/// </summary>
		private static void OnReceive (byte[] bytes) {
			int length = 30;
			byte[] packBytes = new byte[length];
			byte[] messageBytes = new byte[bytes.Length - length];
			Array.Copy(bytes, 0, packBytes, 0, length);
			Array.Copy(bytes, length, messageBytes, 0, bytes.Length - length);
			
			string p = Encoding.UTF8.GetString(packBytes);
			string type = p.Substring(0, 4);
			string identifier = p.Substring(4,10);
			string identity = p.Substring(14,10);
			string protocol = p.Substring(24,6);
			
			switch (protocol) {
			case "1000":
			break;
			}
		}
	}

}
