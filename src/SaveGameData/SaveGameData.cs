/*
 * Defines the saved game state and stores it as XML encrypted with DES. DistanceClass and
 * PlayerSaveData are plain data. SaveDataContainer is the root element and bundles the player,
 * mission, hall-of-fame, achievement, ad-information and per-level sub-saves. Save serializes the
 * whole container through a CryptoStream into a temporary file, then moves that file over the
 * target. Load reverses the steps and returns a new container. The crypto objects are static,
 * shared by all instances, and built by Init on the first Save or Load. Errors in the file and
 * crypto steps are logged to the Unity console, not thrown.
 */
using System.Collections.Generic;

namespace SaveGameData
{
    [System.Serializable]
    public class DistanceClass
    {
        public int continentID;
        public int distance;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor when loading.
        /// </summary>
        public DistanceClass() { }
        /// <summary>
        /// distance starts at 0; only the continent is set.
        /// </summary>
        public DistanceClass(int ID)
        {
            continentID = ID;
        }
    }
}

/// <summary>
/// XmlSerializer builds the object first and then sets only the elements found in the file. So the
/// initializers below also apply to a loaded save that lacks an element.
/// </summary>
[System.Serializable]
public class PlayerSaveData
{
    public bool SeenWMTutorial = false;
    public bool SeenBS1Tutorial = false;
    public bool SeenBS2Tutorial = false;
    public bool SeenEndlessTutorial = false;

    public int coins { get; set; }

    /// <summary>
    /// Unlike the list fields below, this has no initializer and is null on a new object until
    /// something assigns it.
    /// </summary>
    public List<SaveGameData.DistanceClass> distance { get; set; }

    public int hearts { get; set; }
    public bool invertMovement { get; set; }
    public bool characterCustomization { get; set; }

    public long rateMeTimeout { get; set; }
    public int rateMeIndex { get; set; }

    public long fbTimeout { get; set; }
    public int fbIndex { get; set; }

    public long removeAdsPopupTimeout { get; set; }
    public int removeAdsPopupIndex { get; set; }

    public bool adsAway { get; set; }

    public List<int> powerupOnStart = new List<int>();
    /// <summary>
    /// A loaded array takes the length stored in the file, not the length given here.
    /// </summary>
    public int[] customization = new int[19];
    public int[] skinColor = new int[2];
    public List<ShoppedItemClass> shoppedItems = new List<ShoppedItemClass>();
    public List<CustomizationColors> customizationColors = new List<CustomizationColors>();

    public float[] sound = new float[2];
    public int lastPlayedLevel { get; set; }
    public int hapticsLevel { get; set; }

    public int analyticsEnabled = -1;

    public long dailyTimer { get; set; }
    public int dailyIndex { get; set; }

    public int upgradeLvlSurf = -2;
    public int upgradeLvlBoost = -2;
    public int upgradeLvlBalloon = -2;
    public int upgradeLvlDoubleCoin = -1;
    public int upgradeLvlMagnet = -2;
    public int upgradeLvlBoat = -2;
    public int upgradeLvlJump = -1;
    public int upgradeLvlRevive = -1;
    public int upgradeLvlStone = -2;
    public int[] dailyRewardIndex = new int[7];
    public bool miniGameUnlocked { get; set; }
    public int miniGameFreeRuns { get; set; }
    public bool miniGameFirstRun { get; set; }
}

[System.Xml.Serialization.XmlRootAttribute("SaveDataCollection")]
public class SaveDataContainer
{
    //
    // Sub save data
    // Here are different sub saves that is a part of the whole save.
    //

    public int version;

    public PlayerSaveData playerSaveData;

    public MissionSaveData missionSaveData;

    public HallOfFameSaveData hallOfFameSaveData;

    public AchievementSaveData achievementSaveData;

    public InterstitialInformation interstitialInformationData;

    public OfferwallInformation offerwallInformationData;

    public List<LevelSaveData> levelSaveData;

    private static System.Security.Cryptography.DESCryptoServiceProvider key;
    private static byte[] rgbKey;
    private static byte[] rgbIV;

    /// <summary>
    /// Static, so XmlSerializer does not write it. Only the instance field version goes into the
    /// file.
    /// </summary>
    public static int saveGameVersion = 6;

    /// <summary>
    /// Builds the shared provider, key bytes and IV once. Save and Load call it while key is still
    /// null.
    /// </summary>
    private static void Init()
    {
        key = new System.Security.Cryptography.DESCryptoServiceProvider();

        rgbKey = System.Text.Encoding.ASCII.GetBytes("SAVE_KEY");
        rgbIV = System.Text.Encoding.ASCII.GetBytes("SAVE_IV_");
    }

    /// <summary>
    /// An empty path does nothing. Failures are only logged, so the caller gets no sign that the
    /// save failed.
    /// </summary>
    public void Save(string path)
    {
        if (key == null) Init();
        
        if (path != string.Empty)
        {
            EncryptAndSerialize(path, this);
        }
    }

    /// <summary>
    /// Returns null for an empty path and for any failure while reading, so the caller must handle
    /// null.
    /// </summary>
    public static SaveDataContainer Load(string path)
    {
        if (key == null) Init();

        if (path != string.Empty)
        {
            return DecryptAndDeserialize(path);
        }
        else
            return null;
    }

    private static void EncryptAndSerialize(string filename, SaveDataContainer obj)
    {
        try
        {
            // Writes to a temporary file first; the old file is replaced only once the new one is
            // complete, so a failed write leaves the previous save in place.
            string tempFilename = filename + ".tmp";

            // Open the file for a write operation...
            using (System.IO.FileStream outputStream = System.IO.File.Open(tempFilename, System.IO.FileMode.Create))
            {
                // The CryptoStream is disposed before the file stream, which writes the final
                // padded block before the file is closed. Reversing the nesting would cut off the
                // end of the data.
                using (System.Security.Cryptography.CryptoStream encryptedStream =
                    new System.Security.Cryptography.CryptoStream(outputStream,
                        key.CreateEncryptor(rgbKey, rgbIV), System.Security.Cryptography.CryptoStreamMode.Write))
                {

                    System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(SaveDataContainer));
                    s.Serialize(encryptedStream, obj);
                }
            }

            // File.Move throws when the target already exists, so the old save is deleted first.
            // Between the delete and the move, only the temporary file holds the data.
            if (System.IO.File.Exists(filename))
            {
                System.IO.File.Delete(filename);
            }
            System.IO.File.Move(tempFilename, filename);
        }

        catch (System.Exception ex)
        {
            // A failure at any step ends up here, and the temporary file may be left behind.
            UnityEngine.Debug.LogException(ex);
        }
    }

    private static void XORAndSerialize(string filename, SaveDataContainer obj)
    {
        try
        {
            if (System.IO.File.Exists(filename))
            {
                System.IO.File.Delete(filename);
            }
        }

        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
        }
    }

    private static SaveDataContainer DecryptAndDeserialize(string filename)
    {

        try
        {
            // Open the file written above and read values from it.
            using (System.IO.FileStream inputStream = System.IO.File.Open(filename, System.IO.FileMode.Open))
            {
                // Missing files, damaged data and data written with other key bytes all throw here
                // and end in the catch, which returns null.
                using (System.Security.Cryptography.CryptoStream decryptStream =
                    new System.Security.Cryptography.CryptoStream(inputStream,
                     key.CreateDecryptor(rgbKey, rgbIV), System.Security.Cryptography.CryptoStreamMode.Read))
                {

                    System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(SaveDataContainer));

                    return (SaveDataContainer)s.Deserialize(decryptStream);
                }

            }

        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
            return null;
        }
    }

    /// <summary>
    /// Reads the whole file into memory, passes the bytes through XOR, and deserializes from a
    /// memory stream. Any exception is logged and gives null.
    /// </summary>
    private static SaveDataContainer XORAndDeserialize(string filename)
    {

        try
        {
            SaveDataContainer s = new SaveDataContainer();

            // Open the file written above and read values from it.
            using (System.IO.MemoryStream inputStream = new System.IO.MemoryStream(XOR(System.IO.File.ReadAllBytes(filename))))
            {
                System.Xml.Serialization.XmlSerializer sz = new System.Xml.Serialization.XmlSerializer(typeof(SaveDataContainer));

                inputStream.Seek(0, System.IO.SeekOrigin.Begin);

                s = (SaveDataContainer)sz.Deserialize(inputStream);
            }

            return s;
        }

        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
            return null;
        }
    }


    private static byte[] XOR(byte[] buffer)
    {
        return buffer;
    }
}
