/*
 * While the scroll speed is at least 7, spawns one of two product assets 20 units ahead of the
 * game offset on a random timer, and returns each one to the loader when it leaves the screen.
 */
using UnityEngine;

public class ProductPlacementHandler : ScrollHandler {
	float time;
	int[] products = new int[]{4012,4013};

	public ProductPlacementHandler(ScrollController sController)
	{
		scrollController = sController;
		handlerType = ScrollItemType.Misc;
	}
	
	public override void Update()
	{
		if(!isActive)
			return;
		
		if(scrollController.GetScrollSpeed() >= 7.0f && Time.time > time)
		{
			float space = Random.Range(20f, 60f);
			// The next spawn waits 1 s plus a random 20 to 60 units covered at 70% of the speed:
			// 40 units at speed 10 gives about 6.7 s.
			time = Time.time + 1 + (space / (0.7f * scrollController.GetScrollSpeed()));
			
			SpawnProduct();
		}
	}
	
	public override void OutsideScreen(ScrollItem item)
	{
		AssetLoaderSDL.Instance.RemoveAsset(item.gameObject, true);
		
		scrollController.RemoveScrollItem(handlerType, item);
	}
	
	void SpawnProduct()
	{
		GameObject sProduct = AssetLoaderSDL.Instance.GetAsset(products[Random.Range(0, products.Length)]);
		
		sProduct.transform.position  = new Vector3(20f + scrollController.GetGameOffset(), -0.8f, sProduct.transform.position.z);

        scrollController.AddScrollItem(this, sProduct, 10, 0);
	}
}
