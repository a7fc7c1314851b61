/*
 * Builds scene objects from data entities, one factory per kind, all shared through static fields.
 * Each Create casts the IDataEntity to its own data type, instantiates a prefab loaded from
 * Resources by name, names it with the id, places it, adds physics and behaviour components, and
 * calls the behaviour's Init last with the data. RiderFactory does the most: a trigger head with a
 * kinematic body, a name label, movement, a food-eating pump child, and an AI sensor child for bot
 * riders. Passing the wrong data type makes the cast throw InvalidCastException.
 */
using UnityEngine;

public class Factory
{
    /// <summary>
    /// These instances are created once when Factory is first used and are shared by every caller.
    /// </summary>
    public static RiderFactory riderFactory = new RiderFactory();
    public static FoodFactory foodFactory = new FoodFactory();
    public static PowerUpFactory powerUpFactory = new PowerUpFactory();
    public static BgElementFactory bgElementFactory = new BgElementFactory();
}
public class BgElementFactory :  IFactory
{

    public GameObject Create(IDataEntity iDataEntity)
    {
        BgElementDataEntity bgElementDataEntity = (BgElementDataEntity)iDataEntity;
        GameObject bgElementGo = GameObject.Instantiate(Resources.Load("BgElement") as GameObject);
        bgElementGo.name = "BgElement" + bgElementDataEntity.id;
        bgElementGo.transform.position = bgElementDataEntity.position;
        // Each element gets a random z rotation between -180 and 180 degrees.
        bgElementGo.transform.Rotate(Vector3.forward, Random.Range(-180.0f, 180.0f));
        // Init runs after position and rotation are set, so it sees the final transform.
        BgElement bgElement = bgElementGo.AddComponent<BgElement>();        
        bgElement.Init(bgElementDataEntity);
        return bgElementGo;
    }
}
public class PowerUpFactory : IFactory 
{
    
    public GameObject Create(IDataEntity iDataEntity)
    {
        PowerUpDataEntity powerUpDataEntity = (PowerUpDataEntity)iDataEntity;
        GameObject powerUpGo = GameObject.Instantiate(Resources.Load("PowerUp") as GameObject);
        powerUpGo.name = "PowerUp" + powerUpDataEntity.id;
        powerUpGo.transform.position = powerUpDataEntity.position;
        CircleCollider2D circleCollider2D = powerUpGo.AddComponent<CircleCollider2D>();
        // A trigger collider reports overlaps without pushing other bodies; power-ups use radius
        // 0.1 while food uses 0.24.
        circleCollider2D.isTrigger = true;
        circleCollider2D.radius = 0.1f;


        PowerUp powerUp = powerUpGo.AddComponent<PowerUp>();
        powerUp.Init(powerUpDataEntity);
        return powerUpGo;
    }

}
public class FoodFactory : IFactory
{

    public GameObject Create(IDataEntity iDataEntity)
    {
        FoodDataEntity foodDataEntity = (FoodDataEntity)iDataEntity;
        GameObject foodGo = GameObject.Instantiate(Resources.Load("Food") as GameObject);
        foodGo.name = "FOOD" + foodDataEntity.id;
        foodGo.transform.position = foodDataEntity.position;
        CircleCollider2D circleCollider2D = foodGo.AddComponent<CircleCollider2D>();
        circleCollider2D.isTrigger = true;
        circleCollider2D.radius = 0.24f;
        Food food = foodGo.AddComponent<Food>();
        // The sprite data is assigned before Init is called, so it is already in place if Init
        // reads it.
        food.spritesDataScriptableObject = (SpritesScriptableObject)Resources.Load("SpritesData");
        food.Init(foodDataEntity);
        return foodGo;
    }
}
public class RiderFactory : IFactory
{
    public GameObject Create(IDataEntity iDataEntity)
    {
        RiderDataEntity riderDataEntity = (RiderDataEntity)iDataEntity;
        GameObject riderGo = GameObject.Instantiate(Resources.Load("Rider") as GameObject);
        riderGo.name = "Rider" + riderDataEntity.id;

        Rider riderScript = riderGo.AddComponent<Rider>();
        riderScript.riderScriptableObject = (RiderScriptableObject)Resources.Load("RiderData");

        // The prefab must have a direct child named Head; if Find returns null, reading gameObject
        // throws.
        GameObject headGo = riderGo.transform.Find("Head").gameObject;
        // Only the head and the name label are moved to the spawn position; the rider root keeps
        // the position Instantiate gave it.
        headGo.transform.position = riderDataEntity.position;

        BoxCollider2D boxCollider2D_Head = headGo.AddComponent<BoxCollider2D>();
        boxCollider2D_Head.isTrigger = true;
        boxCollider2D_Head.offset = Vector2.zero;
        boxCollider2D_Head.size = new Vector2(8,8);
        riderScript.boxCollider2D_Head = boxCollider2D_Head;



        // A kinematic Rigidbody2D lets the head's trigger produce trigger callbacks while being
        // moved from script instead of by physics.
        Rigidbody2D rigidbody2D_head = headGo.AddComponent<Rigidbody2D>();
        rigidbody2D_head.isKinematic = true;


        Transform nameTransform = riderGo.transform.Find("NameText");
        nameTransform.position = riderDataEntity.position;
        TextMesh nameTextMesh = nameTransform.GetComponent<TextMesh>();
        nameTextMesh.text = riderDataEntity.name;
        Renderer rendererNameText = nameTransform.GetComponent<Renderer>();
        // The sorting layer name must exist in the project settings; order 1 draws the label above
        // order 0 within that layer.
        rendererNameText.sortingLayerName = "SortingAbovePlayer";
        rendererNameText.sortingOrder = 1;

        Head headScript = headGo.AddComponent<Head>();

        riderScript.Head = headScript;
        riderScript.NameTextTr = nameTransform;
        riderScript.NameTextTextMesh = nameTextMesh;

        // Movement gets its rider before riderScript.Init runs at the end.
        Movement movementScript = riderGo.AddComponent<Movement>();
        movementScript.Init(riderScript);
        riderScript.riderMovement = movementScript;


        // The pump child sits on the FoodEating layer, so the layer collision matrix decides which
        // colliders its radius-3 trigger can touch.
        GameObject riderPumpGo = new GameObject();
        riderPumpGo.name = "RiderPump";
        riderPumpGo.layer = LayerMask.NameToLayer("FoodEating");


        riderPumpGo.transform.parent = riderGo.transform;
        CircleCollider2D circleCollider2D_riderpump = riderPumpGo.AddComponent<CircleCollider2D>();
        circleCollider2D_riderpump.isTrigger = true;
        circleCollider2D_riderpump.radius = 3;
        riderScript.circleCollider2D_RiderPump = circleCollider2D_riderpump;

        Rigidbody2D rigidbody2D_riderpump = riderPumpGo.AddComponent<Rigidbody2D>();
        rigidbody2D_riderpump.isKinematic = true;

        RiderPump riderPumpScript = riderPumpGo.AddComponent<RiderPump>();
        riderPumpScript.rider = riderScript;
        riderScript.riderPump = riderPumpScript;





        // Only bots get the AI child with a radius-9 trigger, linked to the head as baseAI; for
        // other rider types circleCollider2D_AI stays unset.
        if (riderDataEntity.riderType == BaseRiderType.BOT_PLAYER_RIDER)
        {
            GameObject aiGo = new GameObject();
            aiGo.name = "AI";
            aiGo.layer = LayerMask.NameToLayer("AI");
            aiGo.transform.parent = riderGo.transform;
            CircleCollider2D circleCollider2D_ai = aiGo.AddComponent<CircleCollider2D>();
            circleCollider2D_ai.isTrigger = true;
            circleCollider2D_ai.radius = 9;
            riderScript.circleCollider2D_AI = circleCollider2D_ai;
            Rigidbody2D rigidbody2D_ai = aiGo.AddComponent<Rigidbody2D>();
            rigidbody2D_ai.isKinematic = true;
            RiderAI riderAI = aiGo.AddComponent<RiderAI>();
            headScript.baseAI = riderAI;
        }


        // Init runs last, after every collider, child and component reference has been assigned.
        riderScript.Init(riderDataEntity);
        return riderGo;
    }

}
