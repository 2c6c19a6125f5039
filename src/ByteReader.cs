using UnityEngine;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Helper class with ReadLine() and ReadDictionary(), which return strings -- great for reading text files.
/// </summary>
public class ByteReader
{
	public ByteReader (byte[] bytes) { mBuffer = bytes; }
	public ByteReader (TextAsset asset) { mBuffer = asset.bytes; }

	/// <summary>
	/// Whether the buffer has something to read.
	/// </summary>
	public bool canRead { get { return (mBuffer != null && mOffset < mBuffer.Length); } }

	static string ReadLine (byte[] buffer, int start, int count)
	{
		return System.Text.Encoding.UTF8.GetString(buffer, start, count);
	}

	/// <summary>
	/// Read the next line of the text, n for new line, Rn for windows line
	/// </summary>
	public string ReadLine ()
	{
		var r = 0;
		var total = mBuffer.Length;
		
		// Skip empty characters
		while (mOffset < total && mBuffer[mOffset] < 32) ++mOffset;

		if (mOffset >= total)
		{
			mOffset = total;
			return null;
		}

		// Find where the first newline character is located
		for (r = mOffset; r < total; ++r)
		{
			int ch = mBuffer[r];

			if (ch == '\n' || ch == '\r')
			{
				break;
			}
		}

		string line = ReadLine(mBuffer, mOffset, r - mOffset);
		mOffset = r + 1;
		return line;
	}

	/// <summary>
	/// Read the next line of text, splitting it into a dictionary of values separated by the specified character (or a space).
	/// </summary>
	public Dictionary<string, string> ReadDictionary(){
	
		var dict = new Dictionary<string, string>();
		var split = new char[] {'='};

		while (canRead) {
			string text = ReadLine();
			if (text == null) break;
			if(text.StartsWith("//")) continue;
			string[] keyValue = text.Split(split, 2, System.StringSplitOptions.RemoveEmptyEntries);
			if (keyValue.Length == 2) {
				string key = keyValue[0].Trim();
				string val = keyValue[1].Trim().Replace("\\n", "\n");
				dict[key] = val;
			}
		}
		return dict;
	}

	byte[] mBuffer;
	int mOffset = 0;
}
