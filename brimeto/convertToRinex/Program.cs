using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using brimeto.file;
using brimeto.rinex;

namespace brimeto.convertToRinex
{
	/// <summary>
	/// The start: converts each receiver file named on the command line to RINEX files, with the
	/// settings of an optional @parameter file (name = value lines, the names being the
	/// ResourceStrings keys).
	/// </summary>
	static class Program
	{
		static ResourceManager m_LocRM = CparameterFile.m_LocRM;

		[STAThread]
		static int Main(string[] args)
		{
			CcommandLine commandLine = new CcommandLine(args);
			if (commandLine.fileNames.Count == 0)
			{
				Console.Error.WriteLine(m_LocRM.GetString("strNoInputFileSpecified"));
				return 1;
			}
			Dictionary<string, PropertyDescriptor> settings = settingProperties();
			CparameterFile parameters = null;
			if (commandLine.parameterFile.Length > 0)
			{
				try
				{
					Dictionary<string, Cparameter> paramDict = new Dictionary<string, Cparameter>();
					foreach (KeyValuePair<string, PropertyDescriptor> setting in settings)
					{
						Type type = setting.Value.PropertyType;
						Cparameter.paramT paramType = type == typeof(bool) ? Cparameter.paramT.typeBool :
							type == typeof(double) ? Cparameter.paramT.typeDbl : Cparameter.paramT.typeStr;
						paramDict.Add(setting.Key, new Cparameter(setting.Key, false, paramType, setting.Value.DisplayName));
					}
					parameters = new CparameterFile(commandLine.parameterFile, paramDict);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e.Message + ": " + e.InnerException.Message);
					return 1;
				}
			}

			int result = 0;
			CrinexConverter converter = new CrinexConverter(Console.Write, null);
			foreach (string fileName in commandLine.fileNames)
			{
				try
				{
					if (!convertFile(converter, new FileInfo(fileName), settings, parameters))
						result = 1;
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(fileName + ": " + e.Message);
					result = 1;
				}
			}
			return result;
		}

		/// <summary>
		/// Scans one input with the reader for its extension, fills the conversion settings from the
		/// scan and then from the parameter file, and converts it.
		/// </summary>
		static bool convertFile(CrinexConverter converter, FileInfo fileInfo, Dictionary<string, PropertyDescriptor> settings, CparameterFile parameters)
		{
			CfileConversionInfo info = new CfileConversionInfo();
			info.inFileinfo = fileInfo;
			CbrimetoFile reader;
			switch (fileInfo.Extension.ToLowerInvariant())
			{
				case ".dat":
					info.inFileType = CfileConversionInfo.fileTypeT.datFile;
					reader = new CdatFile(fileInfo, FileMode.Open);
					break;
				case ".t00":
					info.inFileType = CfileConversionInfo.fileTypeT.t00File;
					reader = new Ct00File(fileInfo, FileMode.Open);
					break;
				case ".t01":
					info.inFileType = CfileConversionInfo.fileTypeT.t01File;
					reader = new Ct01File(fileInfo, FileMode.Open);
					break;
				case ".rt17":
				case ".rt27":
					info.inFileType = CfileConversionInfo.fileTypeT.rt17File;
					reader = new CtcomFile(fileInfo, FileMode.Open);
					break;
				default:
					Console.Error.WriteLine(m_LocRM.GetString("strUnsupportedFileType") + fileInfo.Name);
					return false;
			}

			CfileStatus status;
			using (reader)
			{
				Console.WriteLine(m_LocRM.GetString("strScanning") + fileInfo.Name);
				reader.performScan();
				if (reader.errorMessages.Length > 0)
					Console.Error.WriteLine(reader.errorMessages);
				status = reader.fileStatus;
			}

			// The writers take the header values from these settings, so they start as scanned.
			info.outFilePath = fileInfo.DirectoryName;
			info.outFilePrefix = Path.GetFileNameWithoutExtension(fileInfo.Name);
			info.markerName = status.stnName;
			// After several occupations the scan keeps the static site's number in stnID.
			info.markerNumber = status.occupationList.Count > 0 ? status.stnID : status.currentOccupation.markerNumber;
			info.markerApproxX = status.stnX;
			info.markerApproxY = status.stnY;
			info.markerApproxZ = status.stnZ;
			info.antSerialNumber = status.antSerialnumber;
			info.antennaType = CrinexFile.getAntenna(status.antType).Name;
			// Reduced by its height code, as convert does for the occupations of a known antenna.
			info.antOffset = info.antennaType == CrinexFile.getAntenna(0).Name ? status.antHeight :
				CrinexConverter.arpHeight(CrinexFile.getAntennaID(info.antennaType), status.antHeight, status.heightCode);
			info.rcvrType = CrinexFile.getReceiver(status.rcvrType).Name;
			info.rcvrSerialNumber = status.rcvrSerialnumber;
			info.rcvrVersion = status.rcvrVersion;

			if (parameters != null)
			{
				foreach (KeyValuePair<string, PropertyDescriptor> setting in settings)
				{
					if (!parameters.haveParam(setting.Key))
						continue;
					object value = parameters.getParam(setting.Key).value;
					if (value is string && setting.Value.PropertyType != typeof(string))
						value = setting.Value.Converter.ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, (string)value);
					setting.Value.SetValue(info, value);
				}
			}
			// Absolute, because Mono deletes an empty output joined with "\\" only on an absolute path.
			info.outFilePath = Path.GetFullPath(info.outFilePath);
			converter.convert(info, status);
			return true;
		}

		/// <summary>
		/// The settings that a parameter file may set, by key: each ResourceStrings key names the
		/// property whose display name is that key's text.
		/// </summary>
		static Dictionary<string, PropertyDescriptor> settingProperties()
		{
			Dictionary<string, PropertyDescriptor> settings = new Dictionary<string, PropertyDescriptor>();
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(CfileConversionInfo));
			foreach (FieldInfo field in typeof(ResourceStrings).GetFields())
			{
				string key = (string)field.GetValue(null);
				foreach (PropertyDescriptor property in properties)
				{
					if (!property.IsReadOnly && property.DisplayName == m_LocRM.GetString(key))
						settings.Add(key, property);
				}
			}
			return settings;
		}
	}
}
