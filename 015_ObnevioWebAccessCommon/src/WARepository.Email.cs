namespace Obnevio.WebAccess.Common
{
    public partial class WARepository
    {
        /// <summary>The e-mail basket of this repository in the session (see EmailBasketManager.GetManager).</summary>
        [System.NonSerialized]
        internal EmailBasketManager m_emailBasket;
    }
}
