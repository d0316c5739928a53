using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;

namespace PelsaVio.Web
{
    /// <summary>
    /// The shopping cart of the session, per front language: Session["GoodsList"+language] is a Hashtable
    /// product id (string) -> quantity (int); the total is Session["GoodsGross"+language] (float).
    /// </summary>
    public static class CartObj
    {
        static HttpSessionState Session
        {
            get { return HttpContext.Current.Session; }
        }

        static Hashtable Goods()
        {
            string key = "GoodsList" + Website.GetLanguage();
            Hashtable goods = Session[key] as Hashtable;
            if (goods == null)
            {
                goods = new Hashtable();
                Session[key] = goods;
            }
            return goods;
        }

        /// <summary>One more of the product; ids that are not positive numbers are ignored.</summary>
        public static void Add(string productId)
        {
            Hashtable goods = Goods();
            int id;
            if (!int.TryParse(productId, out id) || id < 1) return;
            string key = id.ToString();
            goods[key] = goods.ContainsKey(key) ? (int)goods[key] + 1 : 1;
        }

        /// <summary>"id,id,…" of the products in the cart; "0" when empty.</summary>
        public static string IdList()
        {
            Hashtable goods = Goods();
            if (goods.Count == 0) return "0";
            string[] ids = new string[goods.Count];
            goods.Keys.CopyTo(ids, 0);
            return string.Join(",", ids);
        }

        public static int GetGoodsNum(string productId)
        {
            object num = Goods()[productId];
            return num == null ? 0 : (int)num;
        }

        /// <summary>Sets the quantity; below 1 removes the product.</summary>
        public static void UpDate(string productId, int num)
        {
            Hashtable goods = Goods();
            if (!goods.ContainsKey(productId)) return;
            if (num < 1) goods.Remove(productId);
            else goods[productId] = num;
        }

        public static void Del(string productId)
        {
            Goods().Remove(productId);
        }

        /// <summary>Empties the cart.</summary>
        public static void Char()
        {
            Goods().Clear();
        }

        /// <summary>Number of different products in the cart.</summary>
        public static int GetGoodsCount()
        {
            return Goods().Count;
        }

        public static void SetGross(float total)
        {
            Goods();
            Session["GoodsGross" + Website.GetLanguage()] = total;
        }

        /// <summary>The stored total as "0.00" text; "0.00" before any SetGross.</summary>
        public static string GetGross()
        {
            Goods();
            object total = Session["GoodsGross" + Website.GetLanguage()];
            return (total == null ? 0f : (float)total).ToString("0.00");
        }

        /// <summary>Resets the total.</summary>
        public static void GrossChar()
        {
            Goods();
            Session.Remove("GoodsGross" + Website.GetLanguage());
        }
    }
}
