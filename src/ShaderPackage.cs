using UnityEngine;
using System.Collections.Generic;
using System;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class ShaderPackage : ScriptableObject
{
    public const string PATH = "Data/shaderPkg";
    static ShaderPackage   _package;
    public List<ShaderLod> shaderList = new List<ShaderLod>(0);

    public static ShaderPackage package
    {
        get
        {
            if (_package == null)
            {
                _package = Resources.Load(PATH) as ShaderPackage;
            }
            return _package;
        }        
    }      
    
    public void Save()
    {
#if UNITY_EDITOR
        Debug.Log("ShaderPackage: Saving Assets");
        EditorUtility.SetDirty(this);
        EditorUtility.SetDirty(this);
        EditorUtility.SetDirty(this);
        EditorUtility.SetDirty(this);
        EditorApplication.SaveAssets();
        EditorApplication.SaveAssets();
        EditorApplication.SaveAssets();
        EditorApplication.SaveAssets();
        AssetDatabase.SaveAssets();
        AssetDatabase.SaveAssets();
#endif
    }

    public void PrewarmAllShaders()
    {
    }

    public bool Contains(string name)
    {
        for (int i = 0; i < shaderList.Count;i++ )
        {
            if(shaderList[i].level0.name.Equals(name, System.StringComparison.Ordinal))
            {
                return true;
            }
        }
        return false;
    }
    
    public void AppendList(Shader shader)
    {
        if (!Contains(shader.name))
        {
            shaderList.Add(new ShaderLod(shader));
        }
    }

    public ShaderLod GetShaderLod(string name)
    {
        for (int i = 0; i < shaderList.Count; i++)
        {
            if (shaderList[i].level0.name.Equals(name, System.StringComparison.Ordinal))
            {
                return shaderList[i];
            }
        }
        return null;
    }

    [Serializable]
    public class ShaderLod
    {
        public Shader level0;
        public Shader level1;

        public ShaderLod(Shader shader)
        {
            level0 = shader;
            level1 = null;
        }
    }
}
