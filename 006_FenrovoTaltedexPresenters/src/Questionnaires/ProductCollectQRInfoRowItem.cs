/*
 * Wraps a ProductCollectQRInfo as a list row and pairs it with tuples that link product-info
 * questions to the product, where the first item is a ProductInfoID and the second is an answer
 * type. LoadQuestionResults looks up each linked ID in the static ProductInfoResults dictionary,
 * so that dictionary must be assigned first. It then stores the product's non-empty answers in
 * ProductResults. IsCompletedAllMandatoryQuestions reads ProductResults, so it needs
 * LoadQuestionResults to have run, or ProductResults is still null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
	public class ProductCollectQRInfoRowItem : RowItem<ProductCollectQRInfoRowItem, ProductCollectQRInfo>
	{
		#region Constructors

		public ProductCollectQRInfoRowItem() { }

		public ProductCollectQRInfoRowItem(ProductCollectQRInfo productCollectQR, IList<Tuple<int, byte>> productQuestionLinkInfos)
			: base(productCollectQR)
		{
			ProductQuestionLinkInfos = productQuestionLinkInfos;
		}

		#endregion

		#region Instance properties

		public IList<Tuple<int, byte>> ProductQuestionLinkInfos { get; set; }

		public string ImagePath { get; internal set; }

		public string Name => BusinessObject.Name;

		public string Code => BusinessObject.Code;

		public bool IsFocus => BusinessObject.IsFocus;

		public bool IsRecommended => BusinessObject.IsRecommended;

		/// <summary>
		/// True when at least one linked question has the mandatory answer type; an empty link list
		/// gives false.
		/// </summary>
		public bool HasOneMandatoryQuestion => ProductQuestionLinkInfos.Any(p => p.Item2 == MandatoryAnswerType);

		public IList<ProductResult> ProductResults { get; private set; }

		#endregion

		#region Instance methods

		public bool IsCompletedAllMandatoryQuestions()
		{
			// Se tutte le domande obbligatorie hanno risposta
			foreach (Tuple<int, byte> linkInfo in ProductQuestionLinkInfos.Where(p => p.Item2 == MandatoryAnswerType))
			{
				// A mandatory link with no matching result, or with an empty or deleted response,
				// fails the whole check at once.
				ProductResult result = ProductResults.FirstOrDefault(p => p.ProductInfoResult.ProductInfoID == linkInfo.Item1);
				if (result == null || result.IsResponseEmptyOrDeleted())
				{
					return false;
				}
			}
			return true;
		}

        public void LoadQuestionResults()
        {
            var results = new List<ProductResult>();

            foreach (Tuple<int, byte> linkInfo in ProductQuestionLinkInfos)
            {
				// Linked IDs missing from the shared dictionary are skipped, so they add no
				// result.
				if (ProductInfoResults.TryGetValue(linkInfo.Item1, out ProductInfoResult productInfoResult))
				{
					ProductResult result = ProductResult.GetByInfoResultAndProductID(productInfoResult, BusinessObject.ID);
					if (result != null && !result.IsResponseEmptyOrDeleted())
					{
						results.Add(result);
					}
				}
            }

            ProductResults = results;
        }

        #endregion

		#region Class members

		/// <summary>
		/// Static, so every row shares one lookup keyed by ProductInfoID; it must be set before any
		/// row calls LoadQuestionResults.
		/// </summary>
		public static IDictionary<int, ProductInfoResult> ProductInfoResults;

		private const byte MandatoryAnswerType = 2;

		#endregion
	}
}
