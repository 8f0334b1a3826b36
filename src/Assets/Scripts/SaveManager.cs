/*
 * Persists two kinds of saved data in PlayerPrefs, each under its own key, as a BinaryFormatter
 * graph encoded in base64. Save serializes and stores the string. Load reads it back, or logs and
 * returns a freshly constructed object when the key is absent. Both deserialize paths raise
 * onLoadingDone with NoError after deserializing, while a missing key raises nothing. A custom
 * binder maps every stored type name onto the running assembly during deserialization.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


public class SaveManager : ISave<SavedPacks>,ISave<SavedProperties>
{
	public event LoadingDone onLoadingDone;

	public sealed class VersionDeserializationBinder : SerializationBinder {
		/// <summary>
		/// Rebinds types to the executing assembly whatever assembly name was recorded. For
		/// example, typeName SavedPacks becomes "SavedPacks, " followed by the current assembly's
		/// full name, so data written by another build of the assembly still resolves. Returning
		/// null when a name is empty leaves resolution to the formatter.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			if ( !string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName) )
			{
				Type typeToDeserialize = null;
				assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
				// The following line of code returns the type.
				typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
				return typeToDeserialize;
			}
			return null;
		}
	}

	/// <summary>
	/// Keys for the two payloads; changing either makes earlier saves unreadable through Load,
	/// which then returns defaults.
	/// </summary>
	string saveKey="serializedDataNew";
    string saveKeyPacks = "serializedDataPacks";

	/// <summary>
	/// Explicit interface implementation, so it is reachable only through an
	/// ISave&lt;SavedPacks&gt; reference; the public Load returns SavedProperties.
	/// </summary>
	SavedPacks ISave<SavedPacks>.Load ()
	{
		SavedPacks DataToLoad = new SavedPacks ();
	

		if (PlayerPrefs.HasKey (saveKeyPacks))
		{
			string loadKeyData = PlayerPrefs.GetString (saveKeyPacks);
            DataToLoad = DeserializePropertiesPacks(loadKeyData);

		}
		else
		{
			Debug.Log ("Error: " + saveKeyPacks + " does not exist-> set default value ");
		}
		return DataToLoad;
	}

	public void TriggerLoadingDoneEvent(LoadMessages errorMessage)
	{
		if (onLoadingDone != null)
		{
			onLoadingDone(errorMessage);
		}	
	}

	/// <summary>
	/// Save the specified Properties
	/// </summary>
	public void Save (SavedProperties dataToSave)
	{
		string dataString  = SerializeProperties(dataToSave);

		PlayerPrefs.SetString (saveKey, dataString);
	}

    /// <summary>
    /// Save the specified Properties
    /// </summary>
    public void Save(SavedPacks dataToSave)
    {
		string dataString = SerializeProperties(dataToSave);

        PlayerPrefs.SetString(saveKeyPacks, dataString);
    }


	/// <summary>
	/// Load the specified Properties
	/// </summary>
	public SavedProperties Load ()
	{
		SavedProperties DataToLoad = new SavedProperties ();



		if (PlayerPrefs.HasKey (saveKey))
		{
			string loadKeyData = PlayerPrefs.GetString (saveKey);
			DataToLoad = DeserializeProperties(loadKeyData);
			
		}
		else
		{
			Debug.Log ("Error: " + saveKey + " does not exist-> set default value ");
		}
		return DataToLoad;
	}

    public string SerializeProperties(SavedProperties dataToSave)
    {
        // Tells Mono to use its reflection-based serializer; it is set again before each serialize
        // and deserialize call.
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        // serialize to binary and encode it as base64
        MemoryStream memStream = new MemoryStream();

        BinaryFormatter binForm = new BinaryFormatter();
        binForm.Binder = new VersionDeserializationBinder();
        binForm.Serialize(memStream, dataToSave);

        // GetBuffer returns the whole internal buffer, which may be longer than the written bytes;
        // deserialization stops at the end of the serialized graph, so trailing bytes are not
        // read.
        string b64 = Convert.ToBase64String(memStream.GetBuffer());

        return b64;
    }
	public string SerializeProperties(SavedPacks dataToSave)
	{
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		
		// serialize to binary and encode it as base64
		MemoryStream memStream = new MemoryStream();
		
		BinaryFormatter binForm = new BinaryFormatter();
		binForm.Binder = new VersionDeserializationBinder();
		binForm.Serialize(memStream, dataToSave);
		
		string b64 = Convert.ToBase64String(memStream.GetBuffer());
		
		return b64;
	}
    public SavedProperties DeserializeProperties(string content)
    {
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        MemoryStream memStream = new MemoryStream(Convert.FromBase64String(content));
        BinaryFormatter binForm = new BinaryFormatter();
        binForm.Binder = new VersionDeserializationBinder();
        SavedProperties savedItems = new SavedProperties();
        // With as, a graph of another type yields null rather than an exception.
        savedItems = binForm.Deserialize(memStream) as SavedProperties;
        TriggerLoadingDoneEvent(LoadMessages.NoError);
        return savedItems;
    }
    public SavedPacks DeserializePropertiesPacks(string content)
    {
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        MemoryStream memStream = new MemoryStream(Convert.FromBase64String(content));
        BinaryFormatter binForm = new BinaryFormatter();
        binForm.Binder = new VersionDeserializationBinder();
        SavedPacks savedItems = new SavedPacks();
        savedItems = binForm.Deserialize(memStream) as SavedPacks;
        TriggerLoadingDoneEvent(LoadMessages.NoError);
        return savedItems;
    }
}
