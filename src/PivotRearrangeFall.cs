using System.Collections;
using UnityEngine;

public partial class PivotRearrange
{
    /// <summary>
    /// An upright block on a Broken tile: block and tile fall for two seconds, then the tile goes
    /// back to its place and the level restarts. brokebool, set by RayCheck, holds off moves until
    /// then.
    /// </summary>
    IEnumerator FreeFall(Transform tile)
    {
        brokeCount = 0;
        Vector3 tilePos = tile.position;
        Component blockFall = CurrentObject.gameObject.AddComponent("Gravity");
        Component tileFall = tile.gameObject.AddComponent("Gravity");
        yield return new WaitForSeconds(2);
        Destroy(blockFall);
        Destroy(tileFall);
        tile.position = tilePos;
        brokebool = false;
        Reset();
    }

    /// <summary>
    /// An upright block on a Warp tile (RayCheck has already put the tile under a FillCube): a
    /// Tiny copy of FillCube appears under the block, resting on the ground (y 0) as every block
    /// does, and is rolled in its place. The block is hidden until control comes back to it, which
    /// FillSpace or Reset does by setting CurrentObject to SpareT.
    /// </summary>
    void Warp()
    {
        GameObject tiny = (GameObject)Instantiate(FillCube);
        tiny.tag = "Tiny";
        tiny.transform.position = new Vector3(CurrentObject.position.x, tiny.collider.bounds.size.y / 2, CurrentObject.position.z);
        SpareT.gameObject.SetActive(false);
        CurrentObject = tiny.transform;
        StartCoroutine(ShowSpare());
    }

    /// <summary>
    /// Shows the hidden block again once control is back on it.
    /// </summary>
    private IEnumerator ShowSpare()
    {
        while (CurrentObject != SpareT) yield return null;
        SpareT.gameObject.SetActive(true);
    }
}
