using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace DrasaRel.Licensing {

	public class DrasaRelLicense : License {
        private string licenseKey = null;
        private DrasaRelLicenseProvider owner = null;
        
        public DrasaRelLicense(DrasaRelLicenseProvider owner, string key) {
            this.owner = owner;
            this.licenseKey = key;
        }

        public override string LicenseKey {
            get {
                return this.licenseKey;
            }
        }
        
        public override void Dispose() {
            // No resources to dispose of
        }
    }

    /// <summary>
    /// Looks for a license in three places, in order: the key saved in a runtime context, the .lic
    /// file beside the component's assembly, then a trial start date found through the registry.
    /// </summary>
    public class DrasaRelLicenseProvider : LicFileLicenseProvider {
		const string xsizerStr = "LICENSE-SALT-PLACEHOLDER - ";
		const int randomSize = 4;
		const string licenseFileName = "DrasaRel.ResizeLib.lic";
		const string dateFileName = "date.dat";
        const int trialPeriod = 30;   // days of trial period

		/// <summary>
		/// A valid key is 20 uppercase hex characters. The first 8 encode four bytes; the rest are
		/// the last six bytes of the MD5 hash of the fixed prefix plus those four bytes as ASCII.
		/// </summary>
		protected override bool IsKeyValid(string key, Type type) 
		{
			bool retVal = false;
			byte[] hash = null;
			
			// Only a null key is caught here. A key shorter than 8 characters, or with non-hex
			// digits, throws out of this method.
			try
			{
				string keyTest;
				ASCIIEncoding	asciiEnc = new ASCIIEncoding();
				byte[] baRandom = new byte[randomSize];
				int  keyIndex = 0;

				// keyIndex grows by one per pass, so pairs are read at offsets 0, 2, 4 and 6. For
				// example, a key starting "0A1B2C3D" yields bytes 0x0A, 0x1B, 0x2C, 0x3D.
				for (int index = 0;  index < randomSize;  ++index)
				{
					keyIndex = (keyTest = key.Substring(index + keyIndex, 2)) == null ? 0 : keyIndex + 1;

					// Convert Hex string value to it's numerical value
					baRandom[index] = Convert.ToByte(keyTest, 16);
				}

				//  Add Key to the license string
				string srcText = DrasaRelLicenseProvider.xsizerStr + asciiEnc.GetString(baRandom);
				byte[] srcBytes = new byte[srcText.Length];
				srcBytes = asciiEnc.GetBytes(srcText);

				//  Create a Cryptographic hash of the string
				MD5 crypto = new MD5CryptoServiceProvider();
				hash = crypto.ComputeHash(srcBytes);

				//  
				// Convert the Known Key and the Hash to be tested against
				// into Hex strings.  These will then be compared to the 
				// key that was passed into the method to be tested.
				//
				keyTest = "";
				for (int i = 0;  i < randomSize;  i++) 
				{
					keyTest += String.Format("{0:X2}",baRandom[i]);
				}
				// MD5 gives 16 bytes, so indexes 10 to 15 add 12 hex characters.
				for (int i = 10;  i < hash.Length;  i++) 
				{
					keyTest += String.Format("{0:X2}",hash[i]);
				}

				//
				// Compare Test key against the passed in key
				//
				if (keyTest.CompareTo(key) == 0)
				{
					retVal = true;
				}
			}
			catch (System.ArgumentNullException )
			{
				Console.WriteLine("Encryption failed.");
			}

			return  retVal;
		}

		/// <summary>
		/// Do special rules for licencing.
		/// </summary><param name="context">The license context that describes the license state.
		/// </param><param name="type">The component type.
		/// </param><param name="instance">The component instance or a System.Type that provides type information
		/// for the System.ComponentModel.Design.LicenseManager.LicenseInteropHelper.GetCurrentContextInfo(System.Type,System.Type@,System.Object@)
		/// method.
		/// </param><param name="allowException"><para>true if a System.ComponentModel.LicenseException should be thrown when the
		/// component cannot be granted a license; otherwise, false.</para><para>Returns a valid, undisposed instance of the System.ComponentModel.License
		/// class, or null if no license can be granted.</para>
		/// </param>
		public override License GetLicense(
				LicenseContext context, Type type, object instance, bool allowException)
		{
			//  No license without a context
			if (context == null)
			{
				return null;
			}
			
			DrasaRelLicense license = null;
			String key;

			//
			// Check the license key saved in the context
			//
			if (context.UsageMode == LicenseUsageMode.Runtime) 
			{
				key = context.GetSavedLicenseKey(type, null);
				if ((key != null) && (IsKeyValid(key, type)))
				{
					license = new DrasaRelLicense(this, key);
				}
			}

			//
			// Check license file if no saved key was found
			//
			if (license == null) 
			{
				System.ComponentModel.Design.ITypeResolutionService trService;
				string              exePath;
				string              licenseText = null;

				trService = (System.ComponentModel.Design.ITypeResolutionService) context.GetService(
						typeof(System.ComponentModel.Design.ITypeResolutionService));
				exePath = trService.GetPathOfAssembly(type.Assembly.GetName());

				string licReaderName = Path.GetDirectoryName(exePath);
				// The file must sit in the same folder as the assembly that defines the licensed
				// type.
				licReaderName += "\\" + licenseFileName;
				StreamReader licReader = null;

				// Any failure here, including a missing or empty file, ends the call. It returns
				// null, or throws a LicenseException with the message when allowException is true,
				// so the trial check below is not reached.
				try 
				{
					if (!File.Exists(licReaderName))
					{
						throw new LicenseException(type, instance, licReaderName);
					}

					licReader = new StreamReader(licReaderName);
					if (licReader == null)
					{
						throw new LicenseException(type, instance, "Reader = null");
					}

					licenseText = licReader.ReadLine();
					if (licenseText == null)
					{
						throw new LicenseException(type, instance, "key = null");
					}

					if ((licenseText != null) && IsKeyValid(licenseText, type))
					{
						license = new DrasaRelLicense(this, licenseText);
						MessageBox.Show(license.LicenseKey);
						context.SetSavedLicenseKey(type, license.LicenseKey);
					}
                    licReader.Close();
				} 
				catch (Exception e) 
				{
					if (allowException) 
					{
						throw new LicenseException(type, instance, e.Message);
					}
					return null;
				}
			}

            //
            // If no license look for trial period dates
            //
            if (license == null)
            {
				RegistryKey myKey = Registry.LocalMachine.OpenSubKey(
                    "SOFTWARE\\DrasaRel Inc.\\XSizer Trial\\Folder");
				if (myKey != null)
				{
                    String folder = (String)myKey.GetValue("");

                    if (folder != null)
                    {
                    	// The folder value is joined without a separator, so it must end with one.
                    	String licReaderName = folder + dateFileName;
						StreamReader licReader = null;

                        if (File.Exists(licReaderName))
                        {
                            String startDate;

                            licReader = new StreamReader(licReaderName);
                            if (licReader == null)
                            {
                                throw new LicenseException(type, instance, "Reader = null");
                            }

                            startDate = licReader.ReadLine();

                            // The first line holds the month at characters 0-1, the day at 3-4 and
                            // the year at 6-9. Separators are not checked, and a shorter line
                            // throws.
                            int month = Convert.ToInt32(startDate.Substring(0, 2));
                            int day = Convert.ToInt32(startDate.Substring(3, 2));
                            int year = Convert.ToInt32(startDate.Substring(6, 4));
                            DateTime trialStart = new DateTime(year, month, day);
                            TimeSpan diffDate = new TimeSpan(DateTime.Now.Ticks - trialStart.Ticks);
                            // Days is truncated, so the trial holds through day 30 and ends after
                            // 31 full days.
                            if (diffDate.Days <= trialPeriod)
                            {
                                // For a trial, the license key is the start-date text itself.
                                license = new DrasaRelLicense(this, startDate);
                                MessageBox.Show(Convert.ToString(trialPeriod - diffDate.Days));
                                context.SetSavedLicenseKey(type, license.LicenseKey);
                            }
                        }
                    }
                }
            }
            return (license);

		}
		private static byte[] startData = {54, 136, 24, 39, 52, 69, 87, 1, 81};
	}
	
}
