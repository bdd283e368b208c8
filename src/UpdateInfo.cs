/*
 * Loads product names, device IDs and target firmware versions for the dongle, headset and STM32
 * parts from the resource file at Common.resfile. On construction it also writes the three
 * firmware images into Common.workdir. The constructor fills fields from the resource set first,
 * then rebuilds each image file in order: dongle, headset, STM32. The current-version strings and
 * the three comparison flags are left for callers to set through the properties.
 */
using System;
using System.IO;
using System.Resources;
using System.Threading;

namespace KrakenV3ProCFU
{
	public class UpdateInfo
	{
		private string strActDongleFWVer;

		private string strDongleNewVer;

		private string strActHeadsetFWVer;

		private string strHeadsetNewVer;

		private string strActSTM32FWVer;

		private string strSTM32NewVer;

		/// <summary>
		/// All three comparison flags start at -1 and nothing in this class changes them, so they
		/// keep -1 until a caller assigns one.
		/// </summary>
		private int iSameDongleVersion = -1;

		private int iSameHeadsetVer = -1;

		private int iSameSTM32Ver = -1;

		/// <summary>
		/// Only the constructor sets this; the ProductName setter writes strProductName alone, so
		/// this keeps the Chinese name read from the resource set.
		/// </summary>
		private string chsProductName;

		private string strProductName;

		private string strDongleVID;

		private string strDonglePID;

		private string strHeadsetVID;

		private string strHeadsetPID;

		private string strblvid;

		private string strblpid;

		public string ActDongleFWVer
		{
			get
			{
				return this.strActDongleFWVer;
			}
			set
			{
				this.strActDongleFWVer = value;
			}
		}

		public string DongleNewVer
		{
			get
			{
				return this.strDongleNewVer;
			}
			set
			{
				this.strDongleNewVer = value;
			}
		}

		public string ActHeadsetFWVer
		{
			get
			{
				return this.strActHeadsetFWVer;
			}
			set
			{
				this.strActHeadsetFWVer = value;
			}
		}

		public string HeadsetNewVer
		{
			get
			{
				return this.strHeadsetNewVer;
			}
			set
			{
				this.strHeadsetNewVer = value;
			}
		}

		public int DongleSameVer
		{
			get
			{
				return this.iSameDongleVersion;
			}
			set
			{
				this.iSameDongleVersion = value;
			}
		}

		public int HeadsetSameVer
		{
			get
			{
				return this.iSameHeadsetVer;
			}
			set
			{
				this.iSameHeadsetVer = value;
			}
		}

		public int STM32SameVer
		{
			get
			{
				return this.iSameSTM32Ver;
			}
			set
			{
				this.iSameSTM32Ver = value;
			}
		}

		public string ActSTM32FWVer
		{
			get
			{
				return this.strActSTM32FWVer;
			}
			set
			{
				this.strActSTM32FWVer = value;
			}
		}

		public string STM32NewVer
		{
			get
			{
				return this.strSTM32NewVer;
			}
			set
			{
				this.strSTM32NewVer = value;
			}
		}

		public string ProductName
		{
			get
			{
				// With Common.englishver false and UI culture "zh-CN", this returns
				// chsProductName. A culture such as "zh-TW", or englishver true, returns
				// strProductName.
				if (!Common.englishver && Thread.CurrentThread.CurrentUICulture.Name == "zh-CN")
				{
					return this.chsProductName;
				}
				return this.strProductName;
			}
			set
			{
				this.strProductName = value;
			}
		}

		public string DongleVID
		{
			get
			{
				return this.strDongleVID;
			}
			set
			{
				this.strDongleVID = value;
			}
		}

		public string DonglePID
		{
			get
			{
				return this.strDonglePID;
			}
			set
			{
				this.strDonglePID = value;
			}
		}

		public string HeadsetVID
		{
			get
			{
				return this.strHeadsetVID;
			}
			set
			{
				this.strHeadsetVID = value;
			}
		}

		public string HeadsetPID
		{
			get
			{
				return this.strHeadsetPID;
			}
			set
			{
				this.strHeadsetPID = value;
			}
		}

		public string BLVID
		{
			get
			{
				return this.strblvid;
			}
			set
			{
				this.strblvid = value;
			}
		}

		public string BLPID
		{
			get
			{
				return this.strblpid;
			}
			set
			{
				this.strblpid = value;
			}
		}

		public UpdateInfo()
		{
			// GetObject gives null for an absent key, so each ToString call below throws if its
			// key is missing from the file.
			ResourceSet resourceSet = new ResourceSet(Common.resfile);
			this.chsProductName = resourceSet.GetObject("CHSProductName").ToString();
			this.strProductName = resourceSet.GetObject("ProductName").ToString();
			this.strblvid = resourceSet.GetObject("BLVID").ToString();
			this.strblpid = resourceSet.GetObject("BLPID").ToString();
			this.strDongleVID = resourceSet.GetObject("DongleVID").ToString();
			this.strDonglePID = resourceSet.GetObject("DonglePID").ToString();
			this.strDongleNewVer = resourceSet.GetObject("DongleNewVer").ToString();
			this.strHeadsetVID = resourceSet.GetObject("HeadsetVID").ToString();
			this.strHeadsetPID = resourceSet.GetObject("HeadsetPID").ToString();
			this.strHeadsetNewVer = resourceSet.GetObject("HeadsetNewVer").ToString();
			// The resource set supplies only the target versions; ActDongleFWVer, ActHeadsetFWVer
			// and ActSTM32FWVer stay null here.
			this.strSTM32NewVer = resourceSet.GetObject("STM32NewVer").ToString();
			// A failure in one image closes the file being written and fails the constructor, as
			// a missing key above does.
			FileStream fileStream = null;
			try
			{
				// The old image is deleted so the file holds only the sectors written in this run.
				if (File.Exists(Common.workdir + Common.DONGLE_FWFile))
				{
					File.Delete(Common.workdir + Common.DONGLE_FWFile);
				}
				fileStream = new FileStream(Common.workdir + Common.DONGLE_FWFile, FileMode.Create);
				BinaryWriter binaryWriter = new BinaryWriter(fileStream);
				// Sectors are read as DongleFWSector0, DongleFWSector1 and so on until the bytes
				// written reach the declared size. For a size of 10000 and 4096-byte sectors,
				// sectors 0 to 2 are written, 12288 bytes in all. A size of 0 leaves an empty
				// file, and an absent sector key throws at Length.
				long filesize = Convert.ToInt64(resourceSet.GetObject("DongleFWFileSize"));
				long written = 0L;
				int sector = 0;
				while (written < filesize)
				{
					byte[] sectordata = (byte[])resourceSet.GetObject("DongleFWSector" + sector++);
					written += sectordata.Length;
					binaryWriter.Write(sectordata);
				}
				// BinaryWriter writes straight to the stream, so closing the FileStream first
				// still puts every sector on disk.
				fileStream.Close();
				binaryWriter.Close();
				if (File.Exists(Common.workdir + Common.HEADSET_FWFile))
				{
					File.Delete(Common.workdir + Common.HEADSET_FWFile);
				}
				// fileStream is reassigned for each image, so the catch block closes whichever
				// file is open at the moment of failure.
				fileStream = new FileStream(Common.workdir + Common.HEADSET_FWFile, FileMode.Create);
				binaryWriter = new BinaryWriter(fileStream);
				filesize = Convert.ToInt64(resourceSet.GetObject("HeadsetFWFileSize"));
				written = 0L;
				sector = 0;
				while (written < filesize)
				{
					byte[] sectordata = (byte[])resourceSet.GetObject("HeadsetFWSector" + sector++);
					written += sectordata.Length;
					binaryWriter.Write(sectordata);
				}
				fileStream.Close();
				binaryWriter.Close();
				if (File.Exists(Common.workdir + Common.STM32_FWFile))
				{
					File.Delete(Common.workdir + Common.STM32_FWFile);
				}
				// The STM32 image comes last, so a failure in the dongle or headset image leaves
				// this file unwritten.
				fileStream = new FileStream(Common.workdir + Common.STM32_FWFile, FileMode.Create);
				binaryWriter = new BinaryWriter(fileStream);
				filesize = Convert.ToInt64(resourceSet.GetObject("STM32FWFileSize"));
				written = 0L;
				sector = 0;
				while (written < filesize)
				{
					byte[] sectordata = (byte[])resourceSet.GetObject("STM32FWSector" + sector++);
					written += sectordata.Length;
					binaryWriter.Write(sectordata);
				}
				fileStream.Close();
				binaryWriter.Close();
			}
			catch (Exception)
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
				throw;
			}
			// This line is reached only after all three images have been written.
			resourceSet.Close();
		}

		~UpdateInfo()
		{
		}
	}
}
