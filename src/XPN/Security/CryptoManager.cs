using System;
using System.IO;

using System.Security.Cryptography;

namespace XPN.Security
{
	/// <summary>
	/// AES with a 32-byte key and a 16-byte IV, each built from four given bytes, in CFB mode with
	/// zero padding. Encrypt and Decrypt return as many bytes as they are given.
	/// </summary>
	internal class CryptoManager : IDisposable
	{
		RijndaelManaged aes_;

		byte[] aesKey_;
		byte[] aesIV_;

		/// <summary>
		/// Leaves aes_ null, so Encrypt, Decrypt and Dispose need the other constructor.
		/// </summary>
		public CryptoManager()
		{ }
		// AES 128비트의 경우 : key 128/8(16바이트)  , iv 16바이트
		//			 256비트의 경우 : key 256/8(32바이트)  , iv 16바이트 

		// 키는 4바이트 다른부분은 채우기, IV 는 4바이트 다른부분을 16바이트에 맞게 채우기
		public CryptoManager( byte[] dummyKey, byte[] dummyIV )
		{
			// Key and IV must exist before they are assigned to aes_. Both arrays need at least 4
			// bytes; further bytes are ignored.
			GenerateKeyAndIV( dummyKey, dummyIV );

			aes_ = new RijndaelManaged();

			aes_.Mode = CipherMode.CFB;
			aes_.Padding = PaddingMode.Zeros;

			aes_.Key = aesKey_;
			aes_.IV = aesIV_;  
		}

		// AES 키값 확인용
		public byte[] AESKey { get { return aesKey_; } }
		public byte[] AESIV { get { return aesIV_; } }

		public void Dispose()
		{
			aes_.Clear();
		}

		// 랜덤한 4바이트에 다른부분을 0x11로 채워 만든 키
		private void GenerateKeyAndIV( byte[] dummyKey, byte[] dummyIV )
		{
			int randomByteCount = 4;

			// A 32-byte key selects AES-256.
			int keySize = 32;
			int ivSize = 16;

			byte fillKeyByte = 0x11;
			byte fillIVByte = 0x11;

			// key
			MemoryStream keyMemoryStream = new MemoryStream();
			int i;
			for ( i = 0; i < randomByteCount; i++ )
			{
				keyMemoryStream.WriteByte( dummyKey[i] );
			}
			for ( i = 0; i < keySize - randomByteCount; i++ )
			{
				keyMemoryStream.WriteByte( fillKeyByte );
			}

			// IV
			MemoryStream ivMemoryStream = new MemoryStream();
			int j;
			for ( j = 0; j < randomByteCount; j++ )
			{
				ivMemoryStream.WriteByte( dummyIV[j] );
			}
			for ( j = 0; j < ivSize - randomByteCount; j++ )
			{
				ivMemoryStream.WriteByte( fillIVByte );
			}
			
			// 생성된 키, IV값 멤버 변수에 저장
			aesKey_ = keyMemoryStream.ToArray();
			aesIV_ = ivMemoryStream.ToArray();
		}

		public byte[] Encrypt( byte[] plainData )
		{
			int rawDataLen = plainData.Length;
			
			MemoryStream memoryStream = new MemoryStream();

			CryptoStream cs = new CryptoStream( memoryStream,
			aes_.CreateEncryptor( aes_.Key, aes_.IV ), CryptoStreamMode.Write );

			cs.Write( plainData, 0, rawDataLen );
			// Zero padding can extend the output to a full block. For example, 20 plain bytes give
			// 32 cipher bytes, of which only the first 20 are kept.
			cs.FlushFinalBlock();
			cs.Close();

			byte[] cipherData = memoryStream.ToArray();
		
			memoryStream.Close();

			byte[] encData = new byte[rawDataLen];

			System.Array.Copy( cipherData, encData, rawDataLen );

			return encData;
		}

		public byte[] Decrypt( byte[] encryptedData )
		{
			// 강제적으로 복호화를 시도할 배열 포인터 (배열을 16의 배수로 채우기 처리를 하고 복호화 할 배열을 넣기 위함)
			byte[] decryptSource = encryptedData;
			
			int encBuffSize = encryptedData.Length;

			// 나머지 = 암호화된 버퍼 크기 % 16
			int remainSize = encBuffSize % 16 ;
			if ( remainSize != 0 )
			{
				// 복호화할 버퍼를 16의 배수 크기로 채우기
				int decyptSourceSize = encBuffSize + 16 - remainSize ;
				byte[] forceDecrypteSource = new byte[decyptSourceSize];
					
				Array.Copy( encryptedData, forceDecrypteSource, encryptedData.Length );

				// 채운 크기 만큼의 배열을 복호화 할 배열 포인터가 가리키도록 한다
				decryptSource = forceDecrypteSource;
			}

			MemoryStream mems = new MemoryStream( decryptSource );

			// 16의 배수 크기로 강제 변경될 수도 있는 배열을 복호화 시킬 배열로 넣기
			CryptoStream cs = new CryptoStream( mems,
			aes_.CreateDecryptor( aes_.Key, aes_.IV ), CryptoStreamMode.Read );
				
			// 배열을 꼭 암호화된 버퍼 크기로 할당하여 복호화 시키도록 한다
			byte[] decryptSourcePacket = new byte[encBuffSize];
			// ReadExactly throws if the stream ends early. An empty input returns an empty array.
			cs.ReadExactly( decryptSourcePacket, 0, encBuffSize );
			cs.Close();
				
			mems.Close();

			return decryptSourcePacket;
		}
			
	}
}
