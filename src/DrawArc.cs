/*
 * Draws trajectory previews for thrown objects using a pool of LineRenderer instances kept under a
 * separate root object. SetDefaultLineRenderer sets this up: it creates the root, fills it with
 * line instances and tints them. The drawing methods then pick a line from that pool by number, so
 * every number passed in must be below the pool size. SetLinePosition stores the start point and
 * velocity in fields that GetArcPositionAtTime reads, then samples that curve at fixed time steps
 * into one line. Clearing collapses lines to two points at this object's position, and
 * GetPointArcHit skips such lines when it searches line end points.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawArc : MonoBehaviour
{
    [SerializeField,Tooltip("放物線のマテリアル")]
    Texture arc_sprite_XS;
    [SerializeField, Tooltip("放物線のSMマテリアル")]
    Texture arc_sprite_SM;
    [SerializeField, Tooltip("放物線のLマテリアル")]
    Texture arc_sprite_L;
    /// <summary>
    /// Used only as each line's start color, in SetLineRendererObjectsColor.
    /// </summary>
    private Color drawColor;
    private int drawMax;
    [SerializeField, Tooltip("放物線のマテリアル")]
    private GameObject arcObject;

    private bool drawArc = true;
    /// <summary>
    /// Number of sampled points after the start point; with 1.5 seconds of prediction, each step
    /// covers 0.15 seconds before the flight pattern factor is applied.
    /// </summary>
    private int segmentCount = 10;
    private float predictionTime=1.5f;
    /// <summary>
    /// Written by SetLinePosition and read by GetArcPositionAtTime, so the arc math uses the values
    /// of the latest line drawn.
    /// </summary>
    private Vector3 initialVelocity;
    private Vector3 arcStartPosition;

    private List<LineRenderer> lineRenderers= new List<LineRenderer>();

    private GameObject arcObjectsParent;

    public LayerMask groundLayer;



    /// <summary>
    /// Call order matters: the parent must exist before lines are created, and lines must exist
    /// before coloring, since coloring only touches instances already in the list.
    /// </summary>
    public void SetDefaultLineRenderer(int ID, int PickUpMax)
    {
        CreateLineRendererParent();
        SetDefaultLineCount(PickUpMax);
        SetDefaultLineColor(ID) ;
    }

    public void SetDefaultLineColor(int ID)
    {
        drawColor = PlayerInterface.GetPlayerColor(ID);
        SetLineRendererObjectsColor();
    }

    public void SetDefaultLineCount(int PickUpMax)
    {
        drawMax = PickUpMax;
        CreateLineRendererObjects(PickUpMax);
    }

    /// <summary>
    /// The parent is a separate scene root, not a child of this object, so its active state is
    /// mirrored here by hand.
    /// </summary>
    private void OnEnable()
    {
        if (arcObjectsParent != null) { arcObjectsParent.SetActive(true); }
    }

    public void OnDisable()
    {
        if (arcObjectsParent != null) { arcObjectsParent.SetActive(false);}
        
    }


    /// <summary>
    /// Destroying the root also destroys every line instance parented under it.
    /// </summary>
    public void SetArcObjectDestroy()
    {
        Destroy(arcObjectsParent);
    }


    public void SetLineAnimation(int number)
    {
        if (lineRenderers[number].material.mainTextureOffset.x >= -1)
        {
            lineRenderers[number].material.mainTextureOffset = new Vector2(lineRenderers[0].material.mainTextureOffset.x - 0.051f, 0);
        }
        else
        {
            lineRenderers[number].material.mainTextureOffset = new Vector2(0, 0);
        }

        
    }


    public float GetPredictionTime() { return predictionTime; }

    public void SetLineCreate (Dictionary<int, GameObject> pick_object_dictionary, Dictionary<int, Rigidbody2D> pick_Rigidbody_dictionary, Dictionary<int, Vector2> force_dictionary,
        Dictionary<int,Entity_Bullet_list.Param> param_dictionary)
    {
        // Keys double as line indices, and every other dictionary must hold the same keys or the
        // lookup throws.
        foreach (int i in pick_object_dictionary.Keys)
        {
            // Objects that pass this check take their rigidbody mass and gravity scale from the
            // parameter row before the arc is computed, since the arc divides by the squared mass.
            if (PickUpInterface.GetBoolLiftingObject(param_dictionary[i]))
            {
                pick_Rigidbody_dictionary[i].mass = param_dictionary[i].MassScale;
                pick_Rigidbody_dictionary[i].gravityScale = param_dictionary[i].GravityScale;
            }
            // Arcs start from this object's position, not from the picked object.
            SetLinePosition(this.gameObject, pick_object_dictionary[i], pick_Rigidbody_dictionary[i], force_dictionary[i],
         param_dictionary[i], i);
        }
    }

    public void SetLineCreateLiftUp(GameObject liftup_object, Rigidbody2D shooting_rigidbody,Vector2 force,
       Entity_Bullet_list.Param param)
    {
        for (int i = 1; i < lineRenderers.Count; i++)
        {
            lineRenderers[i].positionCount = 2;
            lineRenderers[i].SetPosition(0, this.gameObject.transform.position);
            lineRenderers[i].SetPosition(1, this.gameObject.transform.position);
        }

        SetLinePosition(liftup_object,liftup_object, shooting_rigidbody, force, param, 0);
        
        
    }
    public void SetLineALLClear()
    {
        for (int i = 0; i < lineRenderers.Count; i++)
        {
            lineRenderers[i].positionCount = 2;
            lineRenderers[i].SetPosition(0, this.gameObject.transform.position);
            lineRenderers[i].SetPosition(1, this.gameObject.transform.position);
        }


    }

    /// <summary>
    /// A two-point line with both points equal draws nothing visible yet stays enabled, and
    /// GetPointArcHit ignores it.
    /// </summary>
    public void SetLineClear(int number)
    {
        lineRenderers[number].positionCount = 2;
            lineRenderers[number].SetPosition(0, this.gameObject.transform.position);
            lineRenderers[number].SetPosition(1, this.gameObject.transform.position);

    }


    public void SetLinePosition(GameObject main_object, GameObject shooting_object, Rigidbody2D shooting_rigidbody, Vector2 force, 
        Entity_Bullet_list.Param param,int number)
    {
        
        initialVelocity = force;
        arcStartPosition = main_object.transform.position;
        

        SetLineAnimation(number);

        // Resetting to two points discards the previous arc before the sample loop grows it again.
        lineRenderers[number].positionCount = 2;
        lineRenderers[number].SetPosition(0, arcStartPosition);

       

        float gravity =ObjectFunctionInterface.GetFloatGravityFromFlightPattern(
            param.FlightPattern , param.GravityScale);

        // Example: with prediction 1.5, ten segments and a pattern factor of 1, each step is 0.15
        // seconds and the last point lands at 1.5 seconds.
        float time_step = predictionTime / segmentCount *
            ObjectFunctionInterface.GetFloatTimeStepFromFlightPattern(param.FlightPattern, gravity,param );

        if (drawArc)
        {
            bool hit = false;
            for (int i = 0; i < segmentCount; i++)
            {
                float end_time = time_step * i + time_step;
                SetMaterialSize(number,param);

                if (!hit)
                {
                    // Each pass adds one slot and fills index i + 1, so ten passes grow the count
                    // from 2 to 12 and fill indices 1 to 10.
                    lineRenderers[number].positionCount += 1;
                    SetLineRendererPosition(shooting_rigidbody, param, gravity, i + 1, end_time, number, !hit);
                }
               
               
            }
            // Drops the last slot, which was never filled, leaving 11 points with index 0 as the
            // start.
            lineRenderers[number].positionCount -= 1;

        }
        else
        {
            // Hides every line, not just the one numbered here.
            for (int i = 0; i < lineRenderers.Count; i++)
            {
                lineRenderers[i].enabled = false;
            }
           
        }
       
    }


    

    private Vector3 GetArcPositionAtTime( Rigidbody2D shooting_rigidbody, Entity_Bullet_list.Param param, float gravity,float time)
    {

        // Straight patterns ignore gravity and mass, so position grows linearly with time.
        if (ObjectFunctionInterface.GetBoolPatternStraight(param))
        {
            return arcStartPosition + initialVelocity * time;
        }

        // Uses the ballistic form start + v t + ½ g t² with the 3D Physics.gravity, then divides
        // the whole displacement by mass squared and by the pattern gravity. With mass 1 and
        // gravity 1 this is plain projectile motion; mass 2 shrinks the offset to a quarter.
        return arcStartPosition + (initialVelocity * time + 0.5f * time * time * Physics.gravity)/ (shooting_rigidbody.mass*shooting_rigidbody.mass)/gravity;

        
    }

    private void SetLineRendererPosition(Rigidbody2D shooting_rigidbody, Entity_Bullet_list.Param param, float gravity, int index, float endTime,int number,bool draw = true)
    {
        lineRenderers[number].SetPosition(index, GetArcPositionAtTime(shooting_rigidbody, param, gravity, endTime));
        // Sets enabled at every point, so a line hidden earlier shows again once drawn.
        lineRenderers[number].enabled = draw;
    }


    public void CreateLineRendererParent()
    {
        // Reuses the existing parent so that repeated setup does not create extra roots.
        if (arcObjectsParent == null)
        {
            arcObjectsParent = new GameObject("ArcObject_"+this.gameObject.name);
        }
        else
        {
            arcObjectsParent.SetActive(true);
        }
    }
    public void CreateLineRendererObjects(int draw_count)
    {
        
        // Requires CreateLineRendererParent to have run first. New instances are parented only
        // after the loop, so the child count stays fixed while creating and exactly the missing
        // number is made: with 2 children and draw_count 5, three instances are added. The pool
        // never shrinks.
        if (draw_count - arcObjectsParent.transform.childCount > 0)
        {
            for (int i = 0; i < draw_count - arcObjectsParent.transform.childCount; i++)
            {
                GameObject newLineObject = Instantiate(arcObject);
                // The name suffix is the index the instance gets in the list.
                newLineObject.name = "LineRenderer_" + lineRenderers.Count.ToString();
                lineRenderers.Add(newLineObject.GetComponent<LineRenderer>());
            }

            // Reparents the whole list, including instances already under the parent.
            for (int i = 0; i < lineRenderers.Count; i++)
            {
                lineRenderers[i].transform.SetParent(arcObjectsParent.transform);
            }
        }
        else
        {
            arcObjectsParent.SetActive(true);
        }
    }

    private void SetLineRendererObjectsColor()
    {
        for (int i = 0; i < lineRenderers.Count; i++)
        {
            lineRenderers[i].startColor = drawColor;
        }
    }




    private bool GetArcHitTime(Rigidbody2D shooting_rigidbody,Entity_Bullet_list.Param param, float gravity, float startTime, float endTime)
    {
        Vector2 start = GetArcPositionAtTime(shooting_rigidbody, param, gravity, startTime);
        Vector2 end = GetArcPositionAtTime(shooting_rigidbody, param, gravity, endTime);


        if (Physics2D.Linecast(start, end, groundLayer))
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    public Vector3 GetPointArcHit(Vector3 target_point)
    {
        // Returned unchanged when no line has more than two points, or when none ends within 1000
        // units of the target.
        Vector3 target_hit = new Vector3(100,100,0);
        float target_distance = 1000;
        foreach (var item in lineRenderers)
        {
            // Only drawn arcs count; cleared lines have exactly two points.
            if(item.positionCount > 2)
            {
                if (Vector3.Distance(target_point, item.GetPosition(item.positionCount - 1)) < target_distance)
                {
                    target_distance = Vector3.Distance(target_point, item.GetPosition(item.positionCount - 1));
                    target_hit = item.GetPosition(item.positionCount - 1);
                }
            }
        }

        return target_hit;
    }


    private void SetMaterialSize(int number,Entity_Bullet_list.Param param)
    {
        // S and M share one texture, L has its own, and any other value falls back to the XS
        // texture.
        switch (param.Size)
        {
            case "S":
            case "M":
                lineRenderers[number].material.mainTexture = arc_sprite_SM;
                break;
            case "L":
                lineRenderers[number].material.mainTexture = arc_sprite_L;
                break;
            default:
                lineRenderers[number].material.mainTexture = arc_sprite_XS;
                break;
        }
    }
}
