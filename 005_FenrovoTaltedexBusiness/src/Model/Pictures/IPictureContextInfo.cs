/*
 * Context for taking pictures: the employee, customer and date, limits on picture count and size,
 * a file name pattern, info and comment switches and the available tags. Callers get a file name
 * per picture number and report counter changes, tag updates and deletions back through the update
 * methods.
 */
using System;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;

namespace Fenrovo.Taltedex.Business.Model.Pictures {
    public interface IPictureContextInfo {
        EmployeeInfo Employee { get; }
        Customer Customer { get; }
        DateTime Date { get; }
        bool AllowTakePicture { get; set; }
        byte MaxCounter { get; }
        byte CurrentCounter { get; }
        long MaxPictureSize { get; }
        string NamePattern { get; }
        bool AllowPictureInfo { get; }
        bool AllowPictureComment { get; }
        List<PictureTag> AvailablePictureTags { get; }
        string GetPictureFileName(byte number);
        void UpdateCurrentCounter(byte value);
        void UpdatePictureTags(PictureInfo picture);
        void UpdatePicturesTagsAfterDelete(byte deletedPictureNumber);
    }
}
