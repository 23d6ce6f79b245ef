/*
 * Moves the hero through a short hop when this object's trigger touches a collider that carries
 * TriggerJumpScript. OnTriggerEnter fixes a landing point and turns the SphereCollider off. Update
 * then eases the hero toward that point each frame and turns the collider back on once the hero is
 * within 1.4 units.
 */
using UnityEngine;

public class TriggerJump : MonoBehaviour
{
    bool _IsActive = false;
    float _Height;
    float _MoveSpeed;
    float _StartDistance;
    float _CurrentDistance;
    float _ObjectHeight;
    GameObject _Player;
    Vector3 _PlayerPosition;
    Vector3 _TargetPosition;
    Vector3 _PlayerOffset;

    void Start()
    {
        _Player = Seltalio.data.Hero.ingameModel;
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.GetComponent<TriggerJumpScript>())
        {
            gameObject.GetComponent<SphereCollider>().enabled = false;
            _IsActive = true; 
            _ObjectHeight = other.gameObject.GetComponent<TriggerJumpScript>().ObjectHeight;
            // The landing point lies six units along the hero's forward on the XZ plane: a hero at
            // (10, y, 4) facing level along +X gets target (16, 0, 4) and a start distance of 6.
            _PlayerOffset = _Player.transform.forward*6;
            _TargetPosition = new Vector3(_Player.transform.position.x + _PlayerOffset.x, 0, _Player.transform.position.z + _PlayerOffset.z);
            _StartDistance = Vector3.Distance(new Vector3(_Player.transform.position.x, 0, _Player.transform.position.z), _TargetPosition);    
        }
    }
    void Update()
    {
        _MoveSpeed = 3.7f;
        if(_IsActive)
        {
            _PlayerPosition = new Vector3(_Player.transform.position.x, 0, _Player.transform.position.z);
            _CurrentDistance = Vector3.Distance(_PlayerPosition, _TargetPosition);
            // With a start distance of 6, the hero aims for ObjectHeight + 0.5 while more than 3
            // away and then drops to ObjectHeight.
            if(_CurrentDistance > _StartDistance/2)
            {
                _Height = _ObjectHeight + 0.5f;
            }
            else
            {
                _Height = _ObjectHeight;
            }
            // Each axis closes DeltaTime * 3.7 of its remaining gap per frame, about 6% at a 0.016
            // delta, so the hero slows near the target.
            float newX = Mathf.Lerp(_Player.transform.position.x, _TargetPosition.x, TimeHandler.GetInstance().DeltaTime * _MoveSpeed);
            float newY = Mathf.Lerp(_Player.transform.position.y, _Height, TimeHandler.GetInstance().DeltaTime * _MoveSpeed);
            float newZ = Mathf.Lerp(_Player.transform.position.z, _TargetPosition.z, TimeHandler.GetInstance().DeltaTime * _MoveSpeed);
            _Player.GetComponent<Animation>().Play("jump");
            _Player.transform.position = new Vector3(newX, newY, newZ);
            if(_CurrentDistance <= 1.4f)
            {
                gameObject.GetComponent<SphereCollider>().enabled = true;
                _IsActive = false;
            }
         
        }

    }
}
