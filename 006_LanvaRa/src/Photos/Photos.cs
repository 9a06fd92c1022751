/*
 * Exports staff and pupil photos from SIMS as JPEG files named after each person's id. Photos
 * walks the SIMS staff and pupil browsers, wraps each image with its id in a Photo and asks it to
 * save. The name of every file that was written goes into one shared list, which both export
 * methods return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

using SIMS.Processes;
using SIMS.Entities;

namespace LanvaRa.Photos
{
    public class Photo
    {
        private System.Drawing.Image photo;
        private int id;
        private string name = string.Empty;
        private string full_path = string.Empty;
        public string Name { get { return name; } }
        public string FullPath { get { return full_path; } }

        /// <summary>
        /// For id 1234 the file name is 1234.jpg and the path Photos/1234.jpg, relative to the
        /// working directory; nothing here creates the Photos folder.
        /// </summary>
        public Photo(System.Drawing.Image photo, int id)
        {
            this.photo = photo;
            this.id = id;

            name = id.ToString() + ".jpg";
            full_path = "Photos/" + name;
        }

        /// <summary>
        /// Returns false for a null or zero-sized image. The using block disposes the image handed
        /// to the constructor, so each Photo can be saved once and its image is unusable
        /// afterwards. A failed write throws rather than returning false.
        /// </summary>
        public bool Save()
        {
            bool saved = false;
            
            if (photo != null)
            {
                using (System.Drawing.Image fullPhoto = photo)
                {
                    if (fullPhoto.Height > 0 && fullPhoto.Width > 0)
                    {
                        saved = true;

                        //remove metadata added by sims - leaving it in causes problems with code project
                        using (Bitmap photoBitmap = new Bitmap(fullPhoto))
                        {
                            photoBitmap.Save(full_path, ImageFormat.Jpeg);
                        }
                    }
                }
            }

            return saved;
        }
    }

    public class Photos
    {
        #region Variables
        private Exception error = new Exception();
        /// <summary>
        /// Never cleared: calling both export methods, or one twice, returns the names from all
        /// calls together, repeats included.
        /// </summary>
        private List<string> photo_names = new List<string>();
        #endregion

        #region Accessors
        public Exception Error
        {
            get { return error; }
            set { error = value; }
        }

        public List<string> PhotoNames
        {
            get { return photo_names; }
        }
        #endregion

        #region Constructors
        public Photos()
        {
        }
        #endregion

        /// <summary>
        /// Lists all staff, then loads each surname once again with photos included.
        /// </summary>
        public List<string> GetStaffPhotos()
        {
            BrowseEmployee browser = new BrowseEmployee();
            // This first load leaves photos out and serves only to collect the distinct surnames.
            browser.Load(EmployeeFilter.Surname, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, false, DateTime.Now);

            foreach (string surname in browser.Employees.Select(e => e.Surname).Distinct())
            {
                BrowseEmployee browserStaff = new BrowseEmployee();
                
                try
                {
                    // Everyone with this surname is reloaded with photos; an exception here is not
                    // caught, so it ends the whole export once this browser is disposed.
                    browserStaff.Load(EmployeeFilter.Surname, surname, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, true, DateTime.Now);

                    foreach (EmployeePhotoSummary photo in browserStaff.Employees)
                    {
                        Photo p = new Photo(photo.Photo, photo.PersonID);

                        if (p.Save())
                        {
                            photo_names.Add(p.Name);
                        }
                    }
                }
                finally
                {
                    if (browserStaff != null)
                    {
                        ((IDisposable)browserStaff).Dispose();
                    }
                }
            }
            ((IDisposable)browser).Dispose();

            return photo_names;
        }

        /// <summary>
        /// Loads each pupil's full record through one reused EditStudentInformation and saves the
        /// photo under the pupil's PersonID.
        /// </summary>
        public List<string> GetPupilPhotos()
        {
            StudentBrowseProcess processBrowser;
            StudentSummarys students;
            EditStudentInformation process;
            object oPhoto;

            processBrowser = new StudentBrowseProcess();
            students = processBrowser.GetStudents("Any", Cache.WildcardAny, Cache.WildcardAny, processBrowser.RegistrationGroupAny.Code, processBrowser.YearGroupAny.Code, processBrowser.HouseAny.Code, processBrowser.TierAny.Code, DateTime.Now, false);

            process = new EditStudentInformation();

            foreach (StudentSummary student in students)
            {
                process.Load(new PersonID(student.ID), DateTime.Now);

                oPhoto = process.Student.Photo;

                try
                {
                    // A non-bitmap photo fails the cast and, like a failed save, is written to the
                    // console and skipped; a null photo passes the cast and Save just returns
                    // false.
                    System.Drawing.Bitmap bmpPhoto = (System.Drawing.Bitmap)oPhoto;

                    Photo p = new Photo(bmpPhoto, student.PersonID);

                    if (p.Save())
                    {
                        photo_names.Add(p.Name);
                    }
                }
                catch (Exception error)
                {
                    Console.WriteLine("Error: " + error.Message);
                }
            }

            return photo_names;
        }
    }
}
