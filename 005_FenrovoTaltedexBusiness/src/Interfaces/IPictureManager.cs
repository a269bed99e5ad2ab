/*
 * Contract for pictures in two families: single pictures tied to an IPictureContextInfo, and IR
 * picture sets tied to an IRPictureContextInfo. Both families have members to read, store options
 * for, set data on and delete, and picture sets also carry results and questionnaire links.
 * Thumbnail paths, the pending-photo check and emptying the pictures folder belong to neither
 * family.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Fenrovo.CompactFramework.Media;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Business.Interfaces {

	public interface IPictureManager {
		BindingList<PictureInfo> GetPictures(IPictureContextInfo context);
		CameraMediaStorageOptions GetStorageOptions(PictureInfo picture, IPictureContextInfo context);
		/// <summary>
		/// number defaults to null; the other overload takes raw bytes with storage options instead
		/// of a media file and context.
		/// </summary>
		PictureInfo SavePicture(PictureInfo picture, MediaFile mediaFile, IPictureContextInfo context, byte? number = default);
		PictureInfo SavePicture(PictureInfo picture, byte[] data, MediaStorageOptions storageOptions);
		void SavePictureJson(string pictureFile, string jsonContent);
		void DeletePicture(PictureInfo picture, IPictureContextInfo context);
		void SetPictureData(PictureInfo picture, PictureData data, IPictureContextInfo context);
		string GetThumbnailPath(IProductBO product);
		string GetThumbnailPath(Customer customer);
		/// <summary>
		/// The general thumbnail overload; the other two take a product or a customer instead of a
		/// type, source type and source ID.
		/// </summary>
		string GetThumbnailPath(ThumbnailType thumbnailType, byte sourceType, int sourceID);
		bool HasPhotosToSend();
		void EmptyPicturesFolder();

		BindingList<IRPictureSetInfo> GetPictureSets(IRPictureContextInfo context, IEnumerable<PictureResultInfo> resultInfos);
		IRPictureSetInfo GetPictureSet(IRPictureContextInfo context, byte pictureNo, PictureResultInfo resultInfo);
		/// <summary>
		/// Storage options for a picture set can be asked for by picture number or by picture name.
		/// </summary>
		CameraMediaStorageOptions GetStorageOptions(byte number, IRPictureContextInfo context);
		CameraMediaStorageOptions GetStorageOptions(string pictureName, IRPictureContextInfo context);
		void SetPictureSetData(IRPictureSetInfo pictureSet, PictureData data, IRPictureContextInfo context);
		void SetPictureSetQuestionnaireLinks(IRPictureSetInfo pictureSet, IRPictureContextInfo context);
		/// <summary>
		/// result defaults to PictureResult.None when omitted.
		/// </summary>
		void SetPictureSetResult(IRPictureSetInfo pictureSet, IRPictureContextInfo context, PictureResult result = PictureResult.None);
		void DeletePictureSet(IRPictureSetInfo pictureSet, IRPictureContextInfo context);
		/// <summary>
		/// maxPhotoNo is a byte.
		/// </summary>
		void DeleteOverMaxPhotoNoPictureResults(IRPictureContextInfo irPictureContextInfo, byte maxPhotoNo);
	}

}
