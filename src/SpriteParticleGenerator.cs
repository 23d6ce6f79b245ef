/*
 * Spawns sprite particles that slide left and reuses finished ones through a recycler. Update
 * creates one particle each time spawnSpeed seconds pass. CreateParticle replays the oldest
 * scrapped particle, or builds a new one, and then marks it active. When a particle's tween ends,
 * its Finished callback moves it from the active list to the scrap list.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class SpriteParticleGenerator : MonoBehaviour
{
    [SerializeField]
    private GameObject prefab;

    public float lifeTime;
    public float startSpeed;
    public float startSize;
    public float maxNumberOfParticles;
    public float spawnSpeed;

    /// <summary>
    /// Time of the last spawn, starting at zero.
    /// </summary>
    private float _deltaSpeed;

    private SpriteRecycler _spriteRecycler; 

    private void Start()
    {
        _spriteRecycler = new SpriteRecycler();
    }

    private void Update()
    {
        // Time.fixedTime advances in fixed steps, so spawns land on those steps; with spawnSpeed
        // 0.25 and one-second tweens, about four particles run at once and are then reused.
        if (Time.fixedTime - _deltaSpeed >= spawnSpeed)
        {
            _deltaSpeed = Time.fixedTime;
            CreateParticle();
        }
        UpdateParticlePostion();
    }

    private void UpdateParticlePostion()
    {

    }

    public void CreateParticle()
    {
        SpriteParticle spriteParticle = _spriteRecycler.GetScrapParticle();

        if (spriteParticle == null)
        {
            spriteParticle = new SpriteParticle(prefab, gameObject, _spriteRecycler);
        }
        else
        {
            spriteParticle.StartPositionAnim();
        }
       

        _spriteRecycler.AddActiveParticle(spriteParticle);
    }
    public class SpriteParticle
    {
        public float lifeTime;
        public float startSpeed;
        public float startSize;

        public GameObject particleModel;
        public TweenPosition positionTween;
        private SpriteRecycler recycler;

        public SpriteParticle(GameObject model, GameObject parent, SpriteRecycler recycler)
        {
            particleModel = model;
            this.recycler = recycler;
            particleModel = NGUITools.AddChild(parent, model);

            // The int overload of Random.Range excludes its upper bound, so scale is 4 to 31 and
            // start x is 0 to 127, fixed for the particle's whole life.
            float randomSizeMulptipler = Random.Range(4, 32);

            float startPos = Random.Range(0, 128);
            float height = Random.Range(0, 32);

            var size = new Vector3(randomSizeMulptipler, randomSizeMulptipler, 0);
            var newHeight = new Vector3(0, height, 0);
            
            particleModel.transform.localScale = size;
            particleModel.transform.localPosition = newHeight;
            
            // The tween moves localPosition over 1 s from the random start x to x -150.
            positionTween = TweenPosition.Begin(particleModel, 1f, new Vector3(-150f, 0, 0));
            
            positionTween.from = new Vector3(startPos, 0, 0);

            // Not one-shot, so Finished fires after every run, including reruns started by
            // StartPositionAnim.
            EventDelegate.Add(positionTween.onFinished, Finished, false);
        }
        public void StartPositionAnim()
        {
            positionTween.ResetToBeginning();
            positionTween.Play(true);
        }
        public void Finished()
        {
            recycler.AddScrapParticle(this);
            recycler.RemoveActiveParticle(this);
        }
        
        


    }

    public class SpriteRecycler
    {
        private List<SpriteParticle> activeParticles = new List<SpriteParticle>();
        private List<SpriteParticle> scrapedParticles = new List<SpriteParticle>();

        public void AddScrapParticle(SpriteParticle particle)
        {
            scrapedParticles.Add(particle);
        }

        public void RemoveActiveParticle(SpriteParticle particle)
        {
            activeParticles.Remove(particle);
        }

        public SpriteParticle GetActiveParticle(int position)
        {
            if (position >= 0 && position < activeParticles.Count)
            {
                var pickedItem  = activeParticles[position];
                activeParticles.RemoveAt(position);
                return pickedItem; 
            }
                

            return null ;

        }

        /// <summary>
        /// Hands out scrapped particles oldest first and returns null when none are left, which
        /// makes CreateParticle build a new one.
        /// </summary>
        public SpriteParticle GetScrapParticle()
        {
            if (scrapedParticles.Count > 0)
            {
                var pickedItem = scrapedParticles[0];
                scrapedParticles.RemoveAt(0);
                return pickedItem;
            }

            return null;
        }

        public void AddActiveParticle(SpriteParticle particle)
        {
            activeParticles.Add(particle);
        }
    }
}
