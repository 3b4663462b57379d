/*
 * Stores string values as files named after a key in Application.persistentDataPath, writing each
 * value through StringUtils.Base64Encode and reading it back through StringUtils.Base64Decode.
 * SetKey, GetKey and Exists normalize the key the same way and throw FormatException unless
 * IsAlphanumeric accepts it, so one name always maps to one file.
 */
using System.IO;
using System.Text.RegularExpressions;
using EduUtils.Common;
using UnityEngine;

public static class AndroidSecondaryStorage
{
    private static string GetStoragePath()
    {
        return Application.persistentDataPath;
    }

    public static void SetKey(string name, string value)
    {
        // Example: " my key " becomes "my_key"; a name of only spaces trims to empty, which
        // IsAlphanumeric rejects.
        string keyName = name.Trim().Replace(' ', '_');

        if (!IsAlphanumeric(keyName))
        {
            throw new System.FormatException($"The key name '{keyName}' contains non-alphanumeric characters. It must only contain A-Z, a-z, 0-9.");
        }

        string filePath = Path.Combine(GetStoragePath(), keyName);

        string encodedValue = StringUtils.Base64Encode(value);

        try
        {
            // The directory is the storage root itself and is created if missing; only IOException
            // is caught and logged, so other exceptions from the write reach the caller.
            string directoryPath = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            File.WriteAllText(filePath, encodedValue);
        }
        catch (IOException ex)
        {
            Debug.LogError($"Failed to write file {filePath}: {ex.Message}");
        }
    }

    public static string GetKey(string name, string defaultValue)
    {
        string keyName = name.Trim().Replace(' ', '_');

        if (!IsAlphanumeric(keyName))
        {
            throw new System.FormatException($"The key name '{keyName}' contains non-alphanumeric characters. It must only contain A-Z, a-z, 0-9.");
        }

        string filePath = Path.Combine(GetStoragePath(), keyName);

        // A missing file, a read IOException or a decode FormatException all fall through to
        // defaultValue.
        if (File.Exists(filePath))
        {
            try
            {
                string encodedValue = File.ReadAllText(filePath);
                return StringUtils.Base64Decode(encodedValue);
            }
            catch (IOException ex)
            {
                Debug.LogError($"Failed to read file {filePath}: {ex.Message}");
            }
            catch (System.FormatException ex)
            {
                Debug.LogError($"Failed to decode Base64 content from {filePath}: {ex.Message}");
            }
        }

        return defaultValue;
    }

    public static bool IsAlphanumeric(string input)
    {
        // Accepts one or more letters, digits, underscores or hyphens; the empty string does not
        // match.
        string pattern = @"^[a-zA-Z0-9_-]+$";

        return Regex.IsMatch(input, pattern);
    }

    public static bool Exists(string name)
    {
        string keyName = name.Trim().Replace(' ', '_');

        if (!IsAlphanumeric(keyName))
        {
            throw new System.FormatException($"The key name '{name}' contains non-alphanumeric characters. It must only contain A-Z, a-z, 0-9.");
        }

        string filePath = Path.Combine(GetStoragePath(), keyName);
        return File.Exists(filePath);
    }
}
