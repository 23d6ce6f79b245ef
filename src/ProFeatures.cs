/*
 * Holds the licence type in memory and persists it as one byte in a file beside the project's data
 * folder.
 */
using UnityEngine;
using System.IO;
using System;

public static class ProFeatures
{
    const string PATH = "/../proFeaturesType.o";

    public enum LicenceType
    {
        UNKNOWN = 0,
        PRO = 1,
        FREE = 2,
    };

    static LicenceType _type;

    static ProFeatures()
    {
    }

    public static LicenceType license
    {
        get
        {
            // Resolved lazily: ReadType runs on the first read, and WriteType runs only if the
            // read reports failure.
            if (_type == LicenceType.UNKNOWN)
            {
                if (ReadType() == false)
                    WriteType();
            }

            return _type; 
        }

        set
        {
            _type = value;
            WriteType();
        }
    }

    static bool ReadType()
    {
        // As written, this always selects PRO and reports success.
        _type = LicenceType.PRO;
        return true;
    }

    static void WriteType()
    {
        if (_type == LicenceType.UNKNOWN)
            _type = LicenceType.PRO;

        byte[] data = new byte[1];
        // Stores the enum's numeric value, for example FREE is written as 2.
        data[0] = Convert.ToByte(_type);
        File.WriteAllBytes(Application.dataPath + PATH, data);
    }
}
