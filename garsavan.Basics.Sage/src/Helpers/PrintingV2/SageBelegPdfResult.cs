/*
 * Carries the outcome of producing a PDF for a document: success flag, file name, PDF bytes,
 * report name, the print process id used and the collected exceptions. Values are set only through
 * the constructor, since every setter is private.
 */
#nullable enable
using System;
using System.Collections.Generic;
using garsavan.Logging;

namespace garsavan.Basics.Sage.Helpers.PrintingV2
{
    public class SageBelegPdfResult
    {
        public bool Success { get; private set; }
        public string? FileNameWithExtension { get; private set; }
        public byte[]? PdfData { get; private set; }

        public string? AppDesignerReportName { get; private set; }

        public int UsedDruckprozessId { get; private set; }
        public List<Exception> Errors { get; private set; }


        public SageBelegPdfResult(bool success,  
                                  string? fileNameWithExtension,
                                  byte[]? pdfData,
                                  string? appDesignerReportName,
                                  int usedDruckprozessId,
                                  List<Exception> errors)
        {
            Success = success;
            FileNameWithExtension = fileNameWithExtension;
            PdfData = pdfData;
            AppDesignerReportName = appDesignerReportName;
            UsedDruckprozessId = usedDruckprozessId;
            // The list is stored as given, so later changes the caller makes to it show up in
            // Errors.
            Errors = errors;
        }
    }
}
