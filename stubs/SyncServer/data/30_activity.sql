-- Sample data made up for this project.
-- 30: the agent's week plan (this week's and next week's, customers on every day), past working
-- days with their visits, times and other activities, agendas, reasons, messages and the
-- supervisor's controls of the agents he looks after. Today's working day is left to the agent
-- to open on the device.

-- ---------------------------------------------------------------- plans
-- A plan starts on the Monday of its week; DayID 1 Monday ... 7 Sunday. VisitedMask 0 = to visit.
INSERT INTO [_Plannings] ([ID], [EmployeeID], [StartDate], [BOAGenerated]) VALUES
    (1, 1, datetime('now', 'localtime', 'start of day', 'weekday 0', '-13 days'), 0),
    (2, 1, datetime('now', 'localtime', 'start of day', 'weekday 0', '-6 days'), 0),
    (3, 1, datetime('now', 'localtime', 'start of day', 'weekday 0', '+1 day'), 0),
    -- Nina's plan this week, which her supervisor sees when he enters her control: Thursday's
    -- customers are on his own Thursday too (a control adds the controlled agent's customers of
    -- the day to the supervisor's plan, so other customers there would join his route).
    (4, 2, datetime('now', 'localtime', 'start of day', 'weekday 0', '-6 days'), 0);
INSERT INTO [_PlanningItems] ([PlanningID], [EmployeeID], [CustomerID], [DayID], [Position], [VisitedMask]) VALUES
    (1, 1, 101, 1, 1, 1), (1, 1, 102, 1, 2, 1), (1, 1, 103, 3, 1, 1), (1, 1, 104, 5, 1, 0),
    (2, 1, 101, 1, 1, 0), (2, 1, 102, 1, 2, 0), (2, 1, 105, 2, 1, 0), (2, 1, 103, 3, 1, 0),
    (2, 1, 102, 4, 1, 0), (2, 1, 101, 4, 2, 0), (2, 1, 104, 5, 1, 0), (2, 1, 105, 5, 2, 0),
    (2, 1, 101, 6, 1, 0), (2, 1, 103, 6, 2, 0), (2, 1, 102, 7, 1, 0), (2, 1, 104, 7, 2, 0),
    (3, 1, 101, 1, 1, 0), (3, 1, 102, 1, 2, 0), (3, 1, 103, 3, 1, 0), (3, 1, 105, 4, 1, 0),
    (4, 2, 102, 4, 1, 0), (4, 2, 101, 4, 2, 0);

-- ---------------------------------------------------------------- working days
-- EmployeeDayTypeID 1 is a working day; KmAfter -1 = not closed (the days here are closed).
INSERT INTO [_EmployeeDayTypes] ([ID], [Name], [NeedsComment], [StatusMask], [TrackKm]) VALUES
    (1, 'Working day', 0, 3, 1),
    (2, 'Training', 1, 1, 0),
    (3, 'Holiday', 0, 1, 0),
    (4, 'Sick leave', 1, 1, 0);
INSERT INTO [_EmployeeDays] ([ID], [Date], [EmployeeDayTypeID], [KmBefore], [KmAfter], [Comment]) VALUES
    (1, datetime('now', 'localtime', 'start of day', '-14 days', '+8 hours'), 1, 11820, 11902, NULL),
    (2, datetime('now', 'localtime', 'start of day', '-8 days', '+8 hours'), 1, 11902, 11975, NULL),
    (3, datetime('now', 'localtime', 'start of day', '-7 days', '+8 hours'), 1, 11975, 12040, 'Van service in the afternoon'),
    (4, datetime('now', 'localtime', 'start of day', '-4 days', '+8 hours'), 2, -1, -1, 'Product training at the office'),
    (5, datetime('now', 'localtime', 'start of day', '-3 days', '+8 hours'), 1, 12040, 12118, NULL);
INSERT INTO [_Visits] ([ID], [EmployeeDayID], [Date], [CustomerID], [ReasonID], [Pictures], [IRPictures], [IRReasonID], [IRComment], [Agenda], [NextVisit], [PropertiesMask], [VisitID]) VALUES
    (1, 3, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+15 minutes'), 101, NULL, 1, 1, NULL, NULL, 'Check the new shelf; talk about the water promotion',
        datetime('now', 'localtime', 'start of day', '+1 day', '+9 hours'), 35, NULL),
    (2, 5, datetime('now', 'localtime', 'start of day', '-3 days', '+10 hours', '+50 minutes'), 102, NULL, 0, 0, NULL, NULL, 'Order for the weekend', NULL, 35, NULL),
    (3, 1, datetime('now', 'localtime', 'start of day', '-14 days', '+9 hours', '+45 minutes'), 101, NULL, 0, 0, NULL, NULL, NULL, NULL, 12, NULL),
    (4, 2, datetime('now', 'localtime', 'start of day', '-8 days', '+14 hours', '+40 minutes'), 103, NULL, 0, 0, NULL, NULL, 'Cash sale of apricots', NULL, 4, NULL),
    (5, 3, datetime('now', 'localtime', 'start of day', '-7 days', '+12 hours'), 104, 1, 0, 0, NULL, NULL, NULL, NULL, 0, NULL);
INSERT INTO [_VisitTimes] ([VisitID], [StartTime], [EndTime], [Latitude], [Longitude], [GPSAccuracy], [GPSProvider], [GPSTime]) VALUES
    (1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+15 minutes'), datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+48 minutes'),
        44.4056, 8.9463, 12, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+15 minutes')),
    (2, datetime('now', 'localtime', 'start of day', '-3 days', '+10 hours', '+50 minutes'), datetime('now', 'localtime', 'start of day', '-3 days', '+11 hours', '+35 minutes'),
        44.4210, 8.9120, 20, 1, datetime('now', 'localtime', 'start of day', '-3 days', '+10 hours', '+50 minutes')),
    (3, datetime('now', 'localtime', 'start of day', '-14 days', '+9 hours', '+45 minutes'), datetime('now', 'localtime', 'start of day', '-14 days', '+10 hours', '+20 minutes'),
        NULL, NULL, NULL, NULL, NULL),
    (4, datetime('now', 'localtime', 'start of day', '-8 days', '+14 hours', '+40 minutes'), datetime('now', 'localtime', 'start of day', '-8 days', '+15 hours', '+5 minutes'),
        NULL, NULL, NULL, NULL, NULL),
    (5, datetime('now', 'localtime', 'start of day', '-7 days', '+12 hours'), datetime('now', 'localtime', 'start of day', '-7 days', '+12 hours', '+10 minutes'),
        NULL, NULL, NULL, NULL, NULL);
INSERT INTO [_Agendas] ([CustomerID], [Date], [Employee], [Agenda]) VALUES
    (101, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours'), 'Dario Vell', 'Check the new shelf; talk about the water promotion'),
    (101, datetime('now', 'localtime', 'start of day', '-35 days', '+9 hours'), 'Dario Vell', 'Introduce the capsules'),
    (102, datetime('now', 'localtime', 'start of day', '-3 days', '+10 hours'), 'Dario Vell', 'Order for the weekend'),
    (103, datetime('now', 'localtime', 'start of day', '-40 days', '+15 hours'), 'Nina Ostra', 'Count the returnable crates');

-- Reasons for a visit without a document; Packaging = also offered for packaging surveys.
INSERT INTO [_Reasons] ([ID], [Name], [Packaging], [StatusMask]) VALUES
    (1, 'Shop closed', 0, 1), (2, 'Buyer absent', 0, 1), (3, 'Enough stock', 0, 3), (4, 'No crates to return', 1, 1);
INSERT INTO [_ActivityTypes] ([ID], [Name], [Question], [NumericAnswer], [StatusMask]) VALUES
    (1, 'Office work', NULL, 0, 1),
    (2, 'Fuel', 'Litres', 1, 1),
    (3, 'Van cleaning', NULL, 0, 1),
    (4, 'Customer phone calls', 'How many calls?', 1, 1);
INSERT INTO [_OtherActivities] ([ID], [EmployeeDayID], [ActivityTypeID], [StartTime], [EndTime], [Answer]) VALUES
    (1, 3, 2, datetime('now', 'localtime', 'start of day', '-7 days', '+13 hours'), datetime('now', 'localtime', 'start of day', '-7 days', '+13 hours', '+15 minutes'), '42'),
    (2, 5, 1, datetime('now', 'localtime', 'start of day', '-3 days', '+16 hours'), datetime('now', 'localtime', 'start of day', '-3 days', '+17 hours'), NULL);
INSERT INTO [_VisitDocumentLinks] ([VisitID], [DocumentID], [CustomerID], [StartTime], [EndTime], [Delete]) VALUES
    (1, 1, 101, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+20 minutes'), datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+24 minutes'), 0);

-- ---------------------------------------------------------------- messages
-- UserID sends to ToUserID; the device's user is 1.
INSERT INTO [_Messages] ([ID], [UserID], [ToUserID], [Date], [Subject], [Content], [Context], [HighPriority], [ReadStatus], [Deleted]) VALUES
    (1, 5, 1, datetime('now', 'localtime', 'start of day', '-1 day', '+7 hours', '+30 minutes'), 'Welcome', 'New price list from Monday.', NULL, 0, 0, 0),
    (2, 4, 1, datetime('now', 'localtime', 'start of day', '-1 day', '+7 hours', '+35 minutes'), 'Promotion', 'The water promotion runs for two more months.', NULL, 1, 0, 0),
    (3, 4, 1, datetime('now', 'localtime', 'start of day', '-6 days', '+17 hours'), 'Training', 'Product training on Thursday at the office.', NULL, 0, 1, 0),
    (4, 1, 4, datetime('now', 'localtime', 'start of day', '-3 days', '+12 hours'), 'Greenleaf derogation', 'Greenleaf asks for an extra discount, request sent.', NULL, 0, 1, 0);

-- ---------------------------------------------------------------- supervisor's controls
-- ControlStatusID 1 prepared, 2 ready, 3 started, 4 suspended, 5 finished; ControlMask 1 control,
-- 2 monitoring, 4 coaching.
INSERT INTO [_Controls] ([ID], [EmployeeID], [ControlStatusID], [PreparedDate]) VALUES
    (1, 2, 2, datetime('now', 'localtime', 'start of day', '-1 day', '+18 hours')),
    (2, 3, 5, datetime('now', 'localtime', 'start of day', '-21 days', '+18 hours'));
INSERT INTO [_ControlQuestionnaires] ([ControlID], [CustomerID], [QuestionnaireID], [ResultDate]) VALUES
    (1, 103, 1, datetime('now', 'localtime', 'start of day', '-40 days', '+15 hours')),
    (1, 103, 2, datetime('now', 'localtime', 'start of day', '-40 days', '+15 hours'));
INSERT INTO [_ControlResults] ([ID], [ControlID], [VisitID], [CustomerID], [EmployeeID], [ControlDate], [ControlMask]) VALUES
    (1, 2, 4, 103, 3, datetime('now', 'localtime', 'start of day', '-20 days', '+15 hours'), 3);
INSERT INTO [_ControlResultDetails] ([ID], [ControlResultID], [QuestionnaireID], [QuestionnaireResultID], [ControlType], [ControlledDate]) VALUES
    (1, 1, 1, 2, 1, datetime('now', 'localtime', 'start of day', '-20 days', '+15 hours'));
