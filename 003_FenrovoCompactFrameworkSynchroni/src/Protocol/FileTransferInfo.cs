using System;
using System.Collections;
using System.IO;
using Fenrovo.CompactFramework.Synchronization.Core.Error;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;


namespace Fenrovo.CompactFramework.Synchronization.Protocol
{
	/// <summary>
	/// The FileTransferInfo class provides support for managing file
	/// transfer.
	/// It's more suitable in the case the file size exceeds the available
	/// memory.
	/// Two different ways are available:
	/// - Download operation: the file is read in contiguous chunks that
	/// are turned into a list of Items by ToItemArray.
	/// - Uploading operation: received Items are written to a file with
	/// FromItemArray/PutBytes; the file must be <b>closed</b> afterwards.
	/// </summary>
	public class FileTransferInfo : IDisposable
	{
		/// <summary>
		/// Bytes expected from the file; grows with each PutBytes on upload, fixed at the file
		/// length on download.
		/// </summary>
		private long _lTotalSize = 0;
		private long _lCurrentOffset = 0;
		private string _fileName = null;
		private FileStream _oFS = null;
		/// <summary>
		/// Each Item built by ToItemArray carries at most this many bytes, so a 50000-byte file
		/// yields three Items of 20480, 20480 and 9040 bytes.
		/// </summary>
		private const int MAX_ITEM_LENGTH = 20*1024; //20k

		protected FileTransferInfo()
		{
		}

		public static FileTransferInfo CreateForDownload(string strFileName)
		{
			FileTransferInfo ftf = new FileTransferInfo();
			// Relative names are resolved against the current directory before opening.
			if (!Path.IsPathRooted(strFileName))
				strFileName = Path.Combine(Environment.CurrentDirectory,strFileName);
			ftf.Open(strFileName, false);
			return ftf;
		}

		public static void Delete(string strFileName)
		{
			FileInfo fi = new FileInfo(strFileName);
			fi.Delete();
		}
		

		public static FileTransferInfo CreateForUpload()
		{
			FileTransferInfo ftf = new FileTransferInfo();
			// The temp file already exists, which Open requires even when writing.
			ftf.Open(Path.GetTempFileName(),true);
			return ftf;
		}

		public void Open(string filename, bool forWrite)
		{
			// Reopening resets the offset, so reading or writing starts from the beginning of the
			// file.
			this._lCurrentOffset = 0;
			this._fileName = filename;
			FileInfo fi = new FileInfo(filename);
			// Open never creates a file; even write mode needs an existing one.
			if(!fi.Exists)
				throw new ConfigException("Cannot find file " + _fileName);
			if(!forWrite)
			{
				this._oFS = fi.OpenRead();
				this._lTotalSize = this._oFS.Length;
			}
			else
			{
				// OpenWrite does not truncate, so bytes past the last write keep their old content
				// if the file was longer.
				this._oFS = fi.OpenWrite();
				this._lTotalSize = 0;
			}
		}

		/// <summary>
		/// Retrieves contiguous chunck of bytes from the file.
		/// If lLength is greater than remaining bytes, it trims bytes
		///to remaining bytes.
		/// </summary>
		public byte[] GetBytes(int lLength)
		{
			// Clamps the request to the remaining bytes; at end of file this returns an empty
			// array.
			if(lLength > (_lTotalSize - _lCurrentOffset))
				lLength = (int)(_lTotalSize - _lCurrentOffset);
			byte[] aToReturn = new byte[lLength];
			int nRead = 0;
			while(nRead < lLength)
			{
				int n = _oFS.Read(aToReturn, nRead, lLength - nRead);
				if(n <= 0)
				{
					// The file ended early: the chunk and the transfer end with what was read.
					Array.Resize(ref aToReturn, nRead);
					_lTotalSize = _lCurrentOffset + nRead;
					break;
				}
				nRead += n;
			}
			// The offset advances by the number of bytes actually read.
			_lCurrentOffset += nRead;
			return aToReturn;
		}

		public void PutBytes(byte[] data)
		{
			_oFS.Write(data, 0, data.Length);
			// Offset and size follow the stream after each write, so the size never shrinks.
			this._lCurrentOffset = _oFS.Position;
			this._lTotalSize = _oFS.Length;
		}
		

		public ArrayList ToItemArray()
		{
			ArrayList alToReturn = new ArrayList(100);
			// Reads from the current offset, so a partly read file yields only its remainder; an
			// empty file yields an empty list.
			while(_lCurrentOffset < _lTotalSize)
			{
				Meta m = new Meta();
				m.Name = "Data";
				Data d = new Data(this.GetBytes(MAX_ITEM_LENGTH));
				Item i = new Item(m, d);
				alToReturn.Add(i);
			}
			return alToReturn;
		}

		public void FromItemArray(Item[] itArray)
		{
			foreach(Item it in itArray)
			{
				// Items without Data are skipped, so a Meta-only item writes nothing.
				if(it.Data != null)
					PutBytes(it.Data.Value);
			}
		}


		public void Close()
		{
			if(_oFS != null)
			{
				//Close/Flush the output stream
				if (_oFS.CanWrite)
				{
					_oFS.Close();
				}
				else
				{
					_oFS.Close();
				}
				// Clearing the field makes Close safe to call again, as Dispose does.
				_oFS = null;
			}
		}

		public void MoveTo(string targetFileName)
		{
			// Deletes any existing target first, since File.Move fails if the destination exists.
			if (File.Exists(targetFileName))
				File.Delete(targetFileName);
			File.Move(_fileName,targetFileName);
		}

		public string Filename
		{
			get
			{
				return this._fileName;
			}
		}

		#region IDisposable implementation
		public void Dispose()
		{
			Close();
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
