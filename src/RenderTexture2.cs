/*
 * Serializable wrapper that creates its RenderTexture lazily from width, height and depth and
 * hands it out for reading or writing. AssertParams recreates it when those values change, and
 * Destroy or Dispose releases it.
 */
using UnityEngine;

using System;

[Serializable]
public class RenderTexture2 : IDisposable
{
    public int depth;

    private RenderTexture _renderTexture;
    private string name = string.Empty;

    /// <summary>
    /// These defaults apply only to the name-only constructor, which creates nothing until Read or
    /// Write is used.
    /// </summary>
    public int width = 128;
    public int height = 128;

    public RenderTexture2(string name)
    {
        this.name = name;
    }
    
    public RenderTexture2(string name, int width, int height, int depth)
    {
        this.name = name;
        this.width = width;
        this.height = height;
        this.depth = depth;
        CreateRt();
    }

    public RenderTexture renderTexture
    {
        get
        {
            return _renderTexture;
        }
    }

    public RenderTexture Read
    {
        get
        {
            // A width or height below 1 yields null instead of creating a texture.
            if (width < 1 || height < 1)
            {
                return null;
            }

            if (_renderTexture == null)
            {
                CreateRt();
            }
            return _renderTexture;
        }
    }

    public RenderTexture Write
    {
        get
        {
            if (width < 1 || height < 1)
            {
                return null;
            }

            if (_renderTexture == null)
            {
                CreateRt();
            }
            // Existing contents are discarded, so callers must not expect earlier pixels to
            // survive a Write.
            _renderTexture.DiscardContents();
            return _renderTexture;
        }
    }

    public void AssertParams(int width, int height, int depth)
    {
        // Any changed parameter replaces the texture; equal values keep it and its contents.
        if (this.width != width || this.height != height || this.depth != depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            Destroy();
            CreateRt();
        }
    }

    private void CreateRt()
    {
        _renderTexture = new RenderTexture(width, height, depth);
        _renderTexture.name = name;
        _renderTexture.Create();
    }

    public void Destroy()
    {
        if (_renderTexture != null)
        {
            // Unbinds the texture if it is the current render target before releasing it.
            if (RenderTexture.active == _renderTexture)
            {
                RenderTexture.active = null;
            }
            
            _renderTexture.DiscardContents();
            _renderTexture.Release();
            ExtensionMethods.Destroy(_renderTexture);
            _renderTexture = null;
        }
    }

    public void Dispose()
    {
        Destroy();
    }
}
