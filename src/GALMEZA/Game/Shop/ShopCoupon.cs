/*
 * Holds a coupon's discount value, its display strings and the moment it was activated.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace GALMEZA.Game.Shop
{
    public class ShopCoupon
    {
        public float Discount { get; set; }
        public string DisplayDiscount { get; set; }
        public string DisplayName { get; set; }
        public DateTime ActivatedTime;
    }
}
