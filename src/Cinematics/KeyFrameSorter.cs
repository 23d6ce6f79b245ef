/*
 * Orders key frames by ascending frameNumber for sorting; equal frame numbers compare as 0, so
 * their relative order may change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cinematics {
	public class KeyFrameSorter: IComparer<KeyFrame> {
		#region IComparer<KeyFrame> Members
		
		public int Compare (KeyFrame x, KeyFrame y) {
			if (x.frameNumber > y.frameNumber) {
				return 1;
			} else if (x.frameNumber < y.frameNumber) {
				return -1;
			} else {
				return 0;
			}
		}
		
		#endregion
	}
	
}
