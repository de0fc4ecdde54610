/*
 * Converts marshalled structs to and from framed bytes: StructToBytes and BytesToStruct copy
 * through unmanaged memory, Pack adds a two-byte length prefix, and SplitPack reads such frames
 * back into a list. Both framing methods use the host's byte order from BitConverter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace VELNELIA.VALDEZO {

	public static class SocketTools {

		/// <summary>
		/// 结构体转byte数组
		/// </summary>
		/// <param name="structObj">要装换的结构体</param>
		/// <returns>转换后的byte数组</returns>
		public static byte[] StructToBytes(object structObj) {
			//得到结构体的大小
			int size = Marshal.SizeOf(structObj);
			//分配结构体大小的内存空间
			IntPtr structPtr = Marshal.AllocHGlobal(size);
			try {
				//将结构体拷到分配好的内存空间
				Marshal.StructureToPtr(structObj, structPtr, false);
				//创建byte数组
				byte[] bytes = new byte[size];
				//从内存空间拷到byte数组
				Marshal.Copy(structPtr, bytes, 0, size);
				//返回byte数组
				return bytes;
			} finally {
				//释放内存空间
				Marshal.FreeHGlobal(structPtr);
			}
		}

		/// <summary>
		/// byte数组转结构体
		/// </summary>
		/// <param name="bytes">byte数组</param>
		/// <returns>转换后的结构体</returns>
		public static T BytesToStruct<T>(byte[] bytes){
			//得到结构体的类型
			Type type = typeof(T);
			//得到结构的大小
			int size = Marshal.SizeOf(type);
			//分配结构体大小的内存空间
			IntPtr structPtr = Marshal.AllocHGlobal(size);
			try {
				//将byte数组拷到分配好的内存空间
				Marshal.Copy(bytes, 0, structPtr, size);
				//将内存空间装换为目标结构体
				return (T)Marshal.PtrToStructure(structPtr, type);
			} finally {
				//释放内存空间
				Marshal.FreeHGlobal(structPtr);
			}
		}

		public static byte[] Pack(object obj){

			// The prefix is the marshalled size, so it matches objBytes.Length.
			short length = (short)Marshal.SizeOf(obj);
			byte[] lengthBytes = BitConverter.GetBytes(length);
			byte[] objBytes = StructToBytes(obj);

			byte[] allBytes = new byte[lengthBytes.Length + objBytes.Length];

			Array.Copy(lengthBytes, 0, allBytes, 0, lengthBytes.Length);
			Array.Copy(objBytes, 0, allBytes, lengthBytes.Length, objBytes.Length);
			return allBytes;
		}

		public static List<T> SplitPack<T>(byte[] bytes, int index){

			List<T> objList = new List<T>();
			int structSize = Marshal.SizeOf(typeof(T));

			while(true){
				// Stop when fewer than two bytes remain for a prefix; a negative start also
				// returns an empty list.
				if(index < 0 || index > bytes.Length - 2){
					break;
				}
				byte[] lengthBytes = new byte[2];
				int objIndex = index + 2;
				
				Array.Copy(bytes,index,lengthBytes,0,2);
				short length = BitConverter.ToInt16(lengthBytes,0);
				
				// A frame is kept only if its length reaches the struct size and fits the rest of
				// the buffer. Extra bytes are skipped because BytesToStruct copies only the struct
				// size. Example: with an 8-byte struct in a 20-byte buffer, frames start at 0 and
				// 10, and index 20 ends the loop.
				if(length>0 && length >= structSize && length <= bytes.Length - objIndex){
					byte[] objBytes = new byte[length];
					Array.Copy(bytes, objIndex, objBytes, 0,length);
					T t = BytesToStruct<T>(objBytes);
					objList.Add(t);
					index = objIndex + length;
				}else{
					break;
				}
			}
			// A trailing partial or rejected frame is dropped without error.
			return objList;
		}
	}

}
