using System;
namespace  brimeto.rinex
{
/// <summary>
/// This class holds the value of one header record. A value of a record
/// consist of 2 parts: 
///    * the first 60 column of the record string
///	   * the label - is for the last 20 columns of the record string
/// </summary>
	public class CheaderRecord
	{
		public const int maxLabelLen    = 20;
		public const int maxFirst60Len  = 60;
		public const int maxRecordLen   = 80;	// maxFirst60Len + maxLabelLen;
		
		string m_first60  = "";
		string m_label    = "";   	

		public CheaderRecord() {}
		/// <summary>
		/// Longer inputs are cut to 20 label and 60 data characters; shorter ones are kept as given
		/// and only padded when the header is written.
		/// </summary>
		public CheaderRecord(string _label, string _first60)
		{
			// make sure the input not over lap
			if (_label.Length > maxLabelLen){
				m_label = _label.Substring(0,maxLabelLen);
			}
			else {
				m_label = _label;
			}
			if (_first60.Length > maxFirst60Len){
				m_first60 = _first60.Substring(0,maxFirst60Len);
			}
			else {
				m_first60 = _first60;
			}
		}
		
		/// <summary>
		/// Copies the two strings, so later edits to the source record do not change this one.
		/// </summary>
		public CheaderRecord(CheaderRecord header)
		{
			m_first60  = header.m_first60;
			m_label    = header.m_label;
		}
		
		/// <summary>
		/// this constructor return a object from the RINEX formatted text 
		/// string.
		/// </summary>
		/// <param name="input">Rinex formatted text</param>
		public CheaderRecord (string input)
		{
			// Short lines are padded with spaces to 80 so the two Substring calls below cannot run
			// past the end.
			if (input.Length < maxRecordLen)
			{
				input = padString(input, maxRecordLen);
			}
			
			m_first60  = input.Substring(0,maxFirst60Len);
			m_label    = input.Substring(maxFirst60Len, maxLabelLen);
		}
		
		/// <summary>
		/// This method sets the value of the record image.
		/// </summary>
		/// <param name="input">Raw input Rinex header image</param>
		public void setRecord(string input)
		{
			// Like the string constructor, short lines are padded with spaces to 80 first.
			if (input.Length < maxRecordLen)
			{
				input = padString(input, maxRecordLen);
			}
			m_first60  = input.Substring(0,maxFirst60Len);
			m_label    = input.Substring(maxFirst60Len, maxLabelLen);
		}
		
		/// <summary>
		/// This method pad the input string to the right with spaces 
		/// so it has the required length 
		/// </summary>
		/// <param name="input">input string</param>
		/// <param name="length">required length</param>
		/// <returns>padded string</returns>
		private string padString(string input, int length)
		{
			string returnString;
			
			if (input.Length < length){
				string padString = new String(' ', length - input.Length);
				returnString = input + padString;
			}
			else 
			{
				returnString = input;
			}
			
			return returnString;
		}

		public string first60 {
			get { return m_first60 ;} 
			set { if (value.Length > maxFirst60Len)
				  {m_first60 = value.Substring(0,maxFirst60Len);}
				  else
				  {m_first60 = value;}                              }
		}

		public string label {
			get { return m_label;} 
			set { if (value.Length > maxLabelLen)
				  {m_label = value.Substring(0,maxLabelLen);}
				  else
				  {m_label = value;}                             }
		}
	}
}
