using System;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    public partial class LogShippingWizardForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        string SchedulerCommand(JobInfo inf, string backupType)
        {
            System.Text.StringBuilder schedCmd = new System.Text.StringBuilder();

            if (inf.Schedule != null)
            {
                schedCmd.Append(backupType);

                if (inf.Schedule.GetType().Name.Equals("OneTimeSchedule"))
                {
                    OneTimeSchedule obj = (OneTimeSchedule)inf.Schedule;

                    schedCmd.Append("once");
                    AddSpace(schedCmd);

                    schedCmd.Append("dd:");
                    schedCmd.Append(obj.OccursOn.Day);
                    AddSpace(schedCmd);

                    schedCmd.Append("mm:");
                    schedCmd.Append(obj.OccursOn.Month);
                    AddSpace(schedCmd);

                    schedCmd.Append("yyyy:");
                    schedCmd.Append(obj.OccursOn.Year);
                    AddSpace(schedCmd);

                    schedCmd.Append("hh:");
                    schedCmd.Append(obj.OccursOn.Hour);
                    AddSpace(schedCmd);

                    schedCmd.Append("mm:");
                    schedCmd.Append(obj.OccursOn.Minute);
                    AddSpace(schedCmd);

                    schedCmd.Append("ss:");
                    schedCmd.Append(obj.OccursOn.Second);
                    AddSpace(schedCmd);

                    schedCmd.Append("Description:");
                    schedCmd.Append(obj.Description);
                    AddSpace(schedCmd);
                }
                else if (inf.Schedule.GetType().Name.Equals("DailySchedule"))
                {
                    DailySchedule obj = (DailySchedule)inf.Schedule;

                    schedCmd.Append("daily");
                    AddSpace(schedCmd);

                    schedCmd.Append("every:");
                    schedCmd.Append(obj.EveryCountDays);
                    AddSpace(schedCmd);

                    if (obj.DailyOccurance.Type == DailyOccuranceType.Once)
                    {
                        schedCmd.Append("once");
                    }
                    else if (obj.DailyOccurance.Type == DailyOccuranceType.Every)
                    {
                        schedCmd.Append("every");
                    }
                    AddSpace(schedCmd);

                    if (obj.DailyOccurance.OnceAt != null)
                    {
                        schedCmd.Append("hh:");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("mm");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("ss:");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Second);
                        AddSpace(schedCmd);
                    }
                    else
                    {                        
                        schedCmd.Append("hh:");
                        schedCmd.Append(obj.DailyOccurance.EveryCountTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("mm");
                        schedCmd.Append(obj.DailyOccurance.EveryCountTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("shh:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("smm:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("sss:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Second);
                        AddSpace(schedCmd);
                        schedCmd.Append("ehh:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("emm:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("ess:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Second);
                        AddSpace(schedCmd);
                    }
                    schedCmd.Append("Description:");
                    schedCmd.Append(obj.Description);
                    AddSpace(schedCmd);
                }
                else if (inf.Schedule.GetType().Name.Equals("WeeklySchedule"))
                {
                    WeeklySchedule obj = (WeeklySchedule)inf.Schedule;

                    schedCmd.Append("weekly");
                    AddSpace(schedCmd);

                    schedCmd.Append("every:");
                    schedCmd.Append(obj.EveryCountWeeks);
                    AddSpace(schedCmd);

                    schedCmd.Append("wd:");
                    string temp = obj.EveryWeekOnDays.ToString().Replace('|', ',');
                    temp = temp.Replace(" ", "");
                    schedCmd.Append(temp);
                    
                    if (obj.DailyOccurance.Type == DailyOccuranceType.Once)
                    {
                        schedCmd.Append("once");
                    }
                    else if (obj.DailyOccurance.Type == DailyOccuranceType.Every)
                    {
                        schedCmd.Append("every");
                    }
                    AddSpace(schedCmd);

                    if (obj.DailyOccurance.OnceAt != null)
                    {
                        schedCmd.Append("hh:");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("mm");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("ss:");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Second);
                        AddSpace(schedCmd);
                    }
                    else
                    {
                        schedCmd.Append("hh:");
                        schedCmd.Append(obj.DailyOccurance.EveryCountTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("mm");
                        schedCmd.Append(obj.DailyOccurance.EveryCountTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("shh:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("smm:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("sss:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Second);
                        AddSpace(schedCmd);
                        schedCmd.Append("ehh:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("emm:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("ess:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Second);
                        AddSpace(schedCmd);
                    }
                    schedCmd.Append("Description:");
                    schedCmd.Append(obj.Description);
                    AddSpace(schedCmd);
                }
                else if (inf.Schedule.GetType().Name.Equals("MonthlySchedule"))
                {
                    MonthlySchedule obj = (MonthlySchedule)inf.Schedule;

                    schedCmd.Append("monthly");
                    AddSpace(schedCmd);

                    schedCmd.Append("every:");
                    schedCmd.Append(obj.EveryCountMonths);
                    AddSpace(schedCmd);

                    if (obj.OnMonthDay != 0)
                    {
                        schedCmd.Append("onday:");
                        schedCmd.Append(obj.OnMonthDay);
                        AddSpace(schedCmd);
                    }

                    if (obj.OnMonthSegment != MonthlySegment.Undefined)
                    {
                        schedCmd.Append("on:");
                        schedCmd.Append(obj.OnMonthSegment);
                        schedCmd.Append(",");
                        schedCmd.Append(obj.OnMonthWeekDay);
                        AddSpace(schedCmd);
                    }

                    if (obj.DailyOccurance.Type == DailyOccuranceType.Once)
                    {
                        schedCmd.Append("once");
                    }
                    else if (obj.DailyOccurance.Type == DailyOccuranceType.Every)
                    {
                        schedCmd.Append("every");
                    }
                    AddSpace(schedCmd);

                    if (obj.DailyOccurance.OnceAt != null)
                    {
                        schedCmd.Append("hh:");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("mm");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("ss:");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Second);
                        AddSpace(schedCmd);
                    }
                    else
                    {
                        schedCmd.Append("hh:");
                        schedCmd.Append(obj.DailyOccurance.EveryCountTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("mm");
                        schedCmd.Append(obj.DailyOccurance.EveryCountTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("shh:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("smm:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("sss:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Second);
                        AddSpace(schedCmd);
                        schedCmd.Append("ehh:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("emm:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("ess:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Second);
                        AddSpace(schedCmd);
                    }
                    schedCmd.Append("Description:");
                    schedCmd.Append(obj.Description);
                    AddSpace(schedCmd);
                }
            }

            return schedCmd.ToString();
        }
    }
}
