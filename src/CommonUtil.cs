using System;
using System.Linq;
using UnityEngine;

public class CommonUtil
{
    /**
     * Get the child with specific name in the object structure.
     * 
     * @param GameObject Reference of the root object to look from.
     * @param lokingFor String of the child to look for.
     * @param caseSencitive If true, lower and upper case characters in the name are told apart.
     * 
     * @return Child that we are looking for. Return NULL if we did not find it.
     * 
     * */
    public static GameObject GetChildGameObjectWithName(GameObject original, string lokingFor, bool caseSencitive = true)
    {
        if (original != null)
        {
            string objName = original.name;

            // Case folding only applies when both names are non-null; otherwise the comparison
            // stays exact even with caseSencitive false.
            if (!caseSencitive && objName != null && lokingFor != null)
            {
                objName = objName.ToLower();
                lokingFor = lokingFor.ToLower();

            }

		    if (objName == lokingFor)
                return original;

		    // Depth-first search: the root is tested before its children, and the first match in
		    // child order wins, so duplicate names resolve to the earliest branch.
		    for (int i = 0; i < original.transform.childCount; i++)
            {
                GameObject match = GetChildGameObjectWithName(original.transform.GetChild(i).gameObject, lokingFor, caseSencitive);
                if (match != null)
			        return match;
		    }
	    }

	    return null;
    }
}
