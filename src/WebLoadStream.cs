/*
 * Collects a download of known size in one byte buffer, filled by repeated Read calls and written
 * to a file by SaveAs.
 */
using System;
using System.IO;

public class WebLoadStream
{
	byte[]		_mem;

	int 		_loadedLength;
	int 		_size;
	
	public WebLoadStream(int bufferSize)
	{
		_mem = new byte[bufferSize];
	}
	
	public int Size
	{
		get { return this._size; }
		set {
			
			_size = value;
			// The buffer only grows, e.g. from 1024 to 5000 bytes, and never shrinks.
			if (value > this._mem.Length)
				this._mem = new byte[this._size];
		}
	}
	
	public bool IsComplete
	{
		get { return this.Size == this._loadedLength ; }
	}
	
	public void Reset()
	{
		_loadedLength = 0;
	}
	
	public void Read(Stream stream)
	{
		if (this._size == this._loadedLength)
			return;
		
		// Reads into the space after the bytes already loaded and never asks for more than Size
		// minus that count.
		_loadedLength += stream.Read(this._mem, this._loadedLength, _size - _loadedLength);  
	}
	
	public void SaveAs(string path, DateTime modifiedTime)
	{
		try{

		using (FileStream fs = File.Create(path, this.Size))
			{
				fs.Write(_mem, 0, this._loadedLength);
				fs.Flush();
				fs.Close();
			}
		}

		catch(Exception e){
			Debuger.Log("=====================------------------------SaveAs File FileStream Erro:"+e.Message);
		}
	}
}
