/*
 * Fades a list of materials in and out by stepping their _DissolveAmount shader property each
 * frame. StartAssemble zeroes the materials and sets the fade-in flag. Update then raises
 * dissolveValue until it reaches 1, pins the materials at 1 and clears the flag. StartDisassemble
 * pins them at 1 and sets the fade-out flag, and Update lowers dissolveValue until it reaches 0.
 */
using UnityEngine;
using System.Collections.Generic;


public class AssembleTower : MonoBehaviour 
{
	
	public float dissolveInSpeed = 1.0f;
	
	/// <summary>
	/// One progress value serves both directions, and neither Start method resets it, so a fade-out
	/// counts down from wherever the fade-in left it (1 or slightly above).
	/// </summary>
	private float dissolveValue = 0;

	private bool startFading = false;
    private bool startFadeOut = false;


    public List<Material> dissolveMaterials = new List<Material>(); 

	void OnEnable(){
		
		// Re-enabling stops any fade-in in progress and puts every non-null material back at 0.
		startFading = false;

		if ( dissolveMaterials.Count != 0 )
		{
			foreach (Material _mat in dissolveMaterials )
			{
				if ( _mat != null )
				{
					_mat.SetFloat("_DissolveAmount", 0);
				}				
			}
		}
	}

	void Update()
	{
		if (startFading && dissolveValue < 1.0f)
		{
			if ( dissolveMaterials.Count != 0 )
			{
				foreach (Material _mat in dissolveMaterials )
				{
					if ( _mat != null )
					{
						dissolveValue += Time.deltaTime * dissolveInSpeed;
						_mat.SetFloat("_DissolveAmount", dissolveValue);
					}				
				}
			}			
		}
		else if(dissolveValue >= 1.0f && startFading)
		{
			if ( dissolveMaterials.Count != 0 )
			{
				foreach (Material _mat in dissolveMaterials )
				{
					if ( _mat != null )
					{
						dissolveValue += Time.deltaTime * dissolveInSpeed;
						_mat.SetFloat("_DissolveAmount", 1);
					}				
				}
			}     
            startFading = false;
		}
        if (startFadeOut && dissolveValue > 0.0f)
        {
            if (dissolveMaterials.Count != 0)
            {
                foreach (Material _mat in dissolveMaterials)
                {
                    if (_mat != null)
                    {
                        dissolveValue -= Time.deltaTime * dissolveInSpeed;
                        _mat.SetFloat("_DissolveAmount", dissolveValue);
                    }
                }
            }
        }
        else if (dissolveValue <= 0.0f && startFadeOut)
        {   
            startFadeOut = false;
        }

    }

	public void StartAssemble()
	{
		if ( dissolveMaterials.Count != 0 )
		{
			foreach (Material _mat in dissolveMaterials )
			{
				if ( _mat != null )
				{
					_mat.SetFloat("_DissolveAmount", 0);
				}				
			}
			// With an empty list this flag stays false, so nothing animates; null entries are
			// skipped but do not block the fade.
			startFading = true;
		}
	}

    public void StartDisassemble()
    {
        if (dissolveMaterials.Count != 0)
        {
            foreach (Material _mat in dissolveMaterials)
            {
                if (_mat != null)
                {
                    _mat.SetFloat("_DissolveAmount", 1);
                }
            }
            // The countdown in Update begins from the current dissolveValue, not from the 1 just
            // written to the materials.
            startFadeOut = true;
        }
    }

	public void resetTowerMaterial()
	{
		if ( dissolveMaterials.Count != 0 )
		{
			foreach (Material _mat in dissolveMaterials )
			{
				if ( _mat != null )
				{
					_mat.SetFloat("_DissolveAmount", 0);
				}				
			}
			startFading = false;
		}
	}
}
