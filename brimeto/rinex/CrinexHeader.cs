using System.Collections.Generic;
using System.IO;

namespace brimeto.rinex{
	/// <summary>
	/// A members of classes derived from this base class store "is"-copy
	/// of the RINEX/cRINEX header structure. To have a common style 
	/// of fixed width strings across the different schemes used in RINEX(C)
	/// format, the header handling accept that all header record will be 
	/// composed to 2 part:
	///   * first part format defined by RINEX/cRINEX definition. This part
	///		must have 60 column length.
	///   * second part consider the label part in the last 20 characters 
	///		The label is used to give unique "ID" for the header records.    
	/// </summary>
	public class CrinexHeader
	{
		
		/// <summary>
		/// format string for complete header line
		/// </summary>
		const string m_headerFormat = "{0,-60:G60}{1,-20:G20}";

		
		/// <summary>
		/// holds the header record as a list of header records
		/// </summary>
		private List<CheaderRecord> m_headerImage =  new List<CheaderRecord>(0);
		
		public CrinexHeader()
		{
		}
		/// <summary>
		/// Takes a list of CheaderRecord and uses it as the internal
		/// holder of the header
		/// </summary>
		/// <param name="inputImage">list of header records</param>
		public CrinexHeader(List<CheaderRecord> inputImage)
		{
			// The given list is kept, not copied, so the caller's later changes to it show up
			// here.
			m_headerImage = inputImage;
		}
	
		protected List<CheaderRecord> headerImage {
			get { return m_headerImage ;} 
			set { m_headerImage = value;}
		}
		
		/// <value>
		/// Count of records in the header image 
		/// </value>
		public int count{
			get { return m_headerImage.Count;}
		}
		
		/// <summary>
		/// This metod appends existing list of headerRecords.
		/// </summary>
		/// <param name="addedRec">added headerRecord</param>
		public void appendRecord(CheaderRecord addedRec)
		{
			// A copy is stored, so changing the passed record later does not alter the header.
			m_headerImage.Add(new CheaderRecord(addedRec));
		}
		
		public void appendRecord(string label, string record)
		{
			m_headerImage.Add(new CheaderRecord(label, record));
		}
		
		public void appendComment(string comment)
		{
			m_headerImage.Add(new CheaderRecord("COMMENT", comment));
		}
		
		public void clear()
		{
			m_headerImage.Clear();
		}
		
		/// <summary>
		/// Only the first matching record is removed.
		/// </summary>
		public void deleteRecord(string label)
		{
			for(int i = 0; i < m_headerImage.Count; i++)
			{
				// The match compares the stored label with the same-length start of the given
				// label, so a shorter stored label matches any label that begins with it; a given
				// label shorter than the stored one does not match.
				if (label.StartsWith(m_headerImage[i].label, System.StringComparison.Ordinal))
				{
					m_headerImage.RemoveAt(i);
					return;
				}
			}
		}
		
		public CheaderRecord getRecord(string label)
		{
			for(int i = 0; i < m_headerImage.Count; i++)
			{
				if (label.StartsWith(m_headerImage[i].label, System.StringComparison.Ordinal))
				{
					return m_headerImage[i];
				}
			}
			// Returns null when no label matches.
			return null;
		}
		
		/// <summary>
		/// Does nothing when no record matches the label.
		/// </summary>
		public void insertRecBeforeLabel(string label, CheaderRecord addedRec)
		{
			for(int i = 0; i < m_headerImage.Count; i++)
			{
				if (label.StartsWith(m_headerImage[i].label, System.StringComparison.Ordinal))
				{
					m_headerImage.Insert(i, new CheaderRecord(addedRec));
					return;
				}
			}
		}
		
		public void insertRecAfterLabel(string label, CheaderRecord addedRec)
		{
			for(int i = 0; i < m_headerImage.Count; i++)
			{
				if (label.StartsWith(m_headerImage[i].label, System.StringComparison.Ordinal))
				{
					m_headerImage.Insert(i+1, new CheaderRecord(addedRec));
					return;
				}
			}
		}
		
		/// <summary>
		/// The new text goes through the first60 setter, so it is cut to 60 characters.
		/// </summary>
		public void overwriteRecord(string label, string newFirst60)
		{
			for(int i = 0; i < m_headerImage.Count; i++)
			{
				if (label.StartsWith(m_headerImage[i].label, System.StringComparison.Ordinal))
				{
					m_headerImage[i].first60 = newFirst60;
					return;
				}
			}
		}
		
		public void writeHeaderImage(StreamWriter outputStream)
		{
			foreach(CheaderRecord rec in m_headerImage)
			{
				// Each line is the data part left-aligned in 60 columns then the label in 20,
				// giving 80-column lines.
				outputStream.WriteLine(m_headerFormat, rec.first60, rec.label);
			}
		}
		
		public override string ToString() 
		{
			StringWriter output = new StringWriter();

			foreach(CheaderRecord rec in m_headerImage)
			{
				output.WriteLine(m_headerFormat, rec.first60, rec.label);
			}
			return output.ToString();
		}

	}
}
