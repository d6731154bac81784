/*
 * Stages an order moves through, from planning to delivery or return.
 */
namespace ObbeNor.ShopApp.Core.Models
{
	public enum OrderStatus
	{
		Planned ,
		ShopConfirmed ,
		FullyConfirmed ,
		Delivering, 
		InPlace,
		Delivered ,
		NotDelivered ,
		Returned ,
		PartiallyReturned 
	}
}
