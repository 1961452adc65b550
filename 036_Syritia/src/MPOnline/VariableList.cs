/*
 * Encodes a set of variable paths into one binary buffer. Each path is split at '.' and '[' into
 * parts, each part is stored once in a shared string table, and each variable becomes a token of
 * ushorts: its part count followed by the table index of each part. After every addition the whole
 * buffer is rebuilt as the string table followed by all tokens in insertion order, with
 * StringFieldSize marking where the tokens start.
 */
using System;
using System.Text;
using System.Collections;
using System.IO;

namespace Syritia.MPOnline
{
	public class VariableList : IDisposable 
	{
		#region Private member

		/// <summary>
		/// String table: each distinct path part once, in first-seen order; token entries are
		/// indices into it.
		/// </summary>
		private ArrayList splittedStrings;
		private ArrayList tokens;
		private ArrayList variablePaths;

		private MemoryStream streamMemory;
	
		private UInt32 stringFieldSize;

		#endregion Private member

		#region Constructor 

		public VariableList()
		{
			splittedStrings = new ArrayList();
			tokens = new ArrayList();
			variablePaths = new ArrayList();
		}

		#endregion Constructor

		#region Public methods 

		#region Private methods 

		private void CreateMemoryStream()
		{
			streamMemory = new MemoryStream();

			UTF8Encoding encoder = new UTF8Encoding();
			BinaryWriter writer = new BinaryWriter(streamMemory);

			for (int i = 0; i < splittedStrings.Count; ++i)
			{
				byte[] encodedString = encoder.GetBytes((string)splittedStrings[i]);

				// The length prefix counts the text plus a zero terminator, padded to an even byte
				// count: 3 bytes give 4 with one zero, and 4 bytes give 6 with two zeros.
				writer.Write((UInt16)(encodedString.Length + 2 - (encodedString.Length % 2)));
				writer.Write(encodedString);
				writer.Write((byte)0);
	
				if (encodedString.Length % 2 == 0)
				{
					writer.Write((byte)0);
				}
			}

			// Byte offset where the string section ends and the token section begins.
			stringFieldSize = (UInt32)streamMemory.Position;


			for (int i = 0; i < tokens.Count; ++i)
			{
				ushort[] token = tokens[i] as ushort[];

				for (int j = 0; j < token.Length; ++j)
				{
					writer.Write(token[j]);
				}
			}

			// Rewound so readers of StreamMemory start at the first length prefix.
			streamMemory.Position = 0;  // Grundeinstellung
		}

		public string GetVariablePath(int index)
		{
			int count = variablePaths.Count;

			// Returns null for an index at or past the end of the list.
			if (index < count)
			{
				return (string)variablePaths[index];
			}
			
			return null;
		}

		public void AddVariables(string[] variablePaths)
		{
			for (int i = 0; i < variablePaths.Length; i++)
			{
				AddVariable(variablePaths[i]);
			}
        }

		public void AddVariable(string variablePath)
		{
			string tmpVariablePath = variablePath;
		
			// extract variablePath. delimiter = {'.', '['}
			string[] varPathExtract = tmpVariablePath.Split(new char[] {'.', '['} );

			// build ushort token
			ushort[] token = new ushort[varPathExtract.Length + 1]; 
			// Example: "Tank.Level[3]" splits into Tank, Level and 3], giving a token of four
			// ushorts: 3, then the table indices of Tank, Level and [3.
			token[0] = (UInt16)varPathExtract.Length; 
			
			for (int i = 0; i < varPathExtract.Length; i++)
			{
				string tmp = varPathExtract[i];

				// ordinary string
				if ((!tmp.Contains("[")) && (!tmp.Contains("]")))
				{
					InsertStringToken(tmp, ref token, i + 1);
				}
				// index string
				else if (tmp.Contains("]"))
				{
					// restore '['
					tmp = tmp.Insert(0, "[");
					
					// remove ']'
					tmp = tmp.TrimEnd(new char[] { ']' });
					
					//check if hex 
					if (tmp.Contains("#"))
					{
						// For a hex literal such as 16#0A, only the digits after the last '#' are
						// kept and converted, so the part stored is 10.
						int index = tmp.LastIndexOf("#");
						tmp = tmp.Substring(index+1);

						// convert hex to dec
						tmp = CovertHexToDecimal(tmp);
					}

					InsertStringToken(tmp, ref token, i + 1);
				}
				else
				{
					throw new InvalidDataException("Invalid string token in " + ToString()  + ".AddVariable(string variablePath)");
				}
			}

			// add token
			tokens.Add(token);
			variablePaths.Add(variablePath);

			// create memory stream
			CreateMemoryStream();
		}

		/// <summary>
		/// Linear search: pos ends as the index of the equal entry, or as the old count, which is
		/// the index the new entry receives.
		/// </summary>
		private void InsertStringToken(string split, ref ushort[] token, int tokenIndex)
		{
			ushort pos = 0;
			bool bFound = false;

			// check for stringToken
			for (int j = 0; j < splittedStrings.Count; ++j)
			{
				string tmp = splittedStrings[j] as string;
				
				if (tmp == split)
				{
					bFound = true;
					break;
				}
				++pos;
			}

			if (bFound == false)
			{
				splittedStrings.Add(split);
			}

			// save offset to string token
			token[tokenIndex] = pos;
		}

		/// <summary>
		/// Reads the digits in pairs, most significant pair first, and sums each byte times 256
		/// raised to its position, so 0A0B gives 10*256+11 = 2571.
		/// </summary>
		private static string CovertHexToDecimal(string str)
		{
			int len = str.Length / 2;
			byte[] parts = new byte[len];
			string temp;
			int j = 0;

			for (int i = len - 1; i >= 0; i--)
			{
				temp = new string(new char[] { str[j], str[j + 1] });

				parts[i] = byte.Parse(temp, System.Globalization.NumberStyles.HexNumber);
				j += 2;
			}

			ulong value = 0;
			j = 0;
			
			for (int i = 0; i < len; i++)
			{   
				value += parts[i] * (ulong)Math.Pow(16, j);
				j += 2;
			}

			return Convert.ToString(value);
		}
		#endregion

		#endregion


		public int VariableCount
		{
			get { return variablePaths.Count; }
		} 

		public UInt16 TokenCount
		{
			get { return (UInt16)tokens.Count; }
		}
		
		public UInt16 StringTokenCount 
		{
			get { return (UInt16)splittedStrings.Count; }
		}
		
		public UInt32 StringFieldSize
		{
			get { return stringFieldSize; }
		}

		public MemoryStream StreamMemory 
		{
			get { return streamMemory; }
		}


		#region IDisposable Members

		public void Dispose()
		{
			if (streamMemory != null)
				streamMemory.Dispose();
		}
		#endregion
	}

}
