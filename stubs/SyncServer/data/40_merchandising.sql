-- Sample data made up for this project.
-- 40: questionnaires (answer classes, groups, questions, earlier results, sequences), product
-- info questions for packs and the QR collection, KPIs with objectives, image recognition,
-- surveys, picture tags and thumbnails, campaigns, offers and presentations.
-- Questionnaire classes: 1 visit questionnaire (products listed), 2 out of stock, 3 price check,
-- 7/8/9/10 image recognition (presence, share of shelf, facings, shelves; see the IR*ClassID
-- settings), 20 checklists.

-- ---------------------------------------------------------------- answers
-- Type (AnswerTypes): 1 integer, 2 real, 3 text, 4 list, 5 check, 8 radio, 11 date, 12 big text,
-- 14 barcode; 17-25 image-recognition classes (19 yes/no, 23 out of stock, 25 gauge).
INSERT INTO [_AnswerClasses] ([ID], [Name], [Type], [ParentAnswerClassID], [DefaultAnswerID]) VALUES
    (1, 'Yes / No', 8, NULL, NULL),
    (2, 'Number', 1, NULL, NULL),
    (3, 'Price', 2, NULL, NULL),
    (4, 'Note', 3, NULL, NULL),
    (5, 'Shelf position', 4, NULL, 6),
    (6, 'Visible materials', 5, NULL, NULL),
    (7, 'Date', 11, NULL, NULL),
    (8, 'Long note', 12, NULL, NULL),
    (9, 'IR presence', 19, NULL, NULL),
    (10, 'IR out of stock', 23, NULL, NULL),
    (11, 'IR shelf share', 25, NULL, NULL),
    (12, 'Barcode', 14, NULL, NULL);
INSERT INTO [_Answers] ([ID], [AnswerClassID], [Name], [Value], [Position], [ParentID], [StatusMask]) VALUES
    (1, 1, 'Yes', 1, 1, NULL, 1),
    (2, 1, 'No', 0, 2, NULL, 1),
    (5, 5, 'Eye level', 1, 1, NULL, 1),
    (6, 5, 'Middle', 2, 2, NULL, 1),
    (7, 5, 'Bottom', 3, 3, NULL, 1),
    (8, 6, 'Poster', 1, 1, NULL, 1),
    (9, 6, 'Shelf strip', 2, 2, NULL, 1),
    (10, 6, 'Display stand', 4, 3, NULL, 1),
    (11, 9, 'Present', 1, 1, NULL, 1),
    (12, 9, 'Absent', 0, 2, NULL, 1),
    (13, 10, 'In stock', 0, 1, NULL, 1),
    (14, 10, 'Out of stock', 1, 2, NULL, 1);
-- Where an answer class takes its choices from custom attribute items instead.
INSERT INTO [_AnswerClassInfo] ([AnswerClassID], [AttributeID], [Table], [AnswerField], [DisplayField], [LevelNo], [CustomerContext]) VALUES
    (5, NULL, '_Answers', 'ID', 'Name', 0, 0);

-- ---------------------------------------------------------------- questionnaires
-- PropertiesMask: 1 read-only, 2 once, 4 keep answers, 8 control, 16 monitoring, 32 coaching,
-- 64 has active questions, 256 assigned to agents, 8192 image recognition.
-- Mandatory holds the importance: 0 optional, 1 mandatory, 2 priority.
INSERT INTO [_QuestionnaireCategories] ([ID], [Name]) VALUES (1, 'Shelf'), (2, 'Store'), (3, 'Supervision');
INSERT INTO [_Questionnaires] ([ID], [Name], [ShortName], [CategoryID], [Comments], [CustomerExpressionID], [Mandatory], [Position], [PropertiesMask], [QuestionnaireClassID], [QuestionnaireID], [StatusMask]) VALUES
    (1, 'Shelf check', 'Shelf', 1, 'Which of our products are on the shelf', -1, 1, 1, 324, 1, NULL, 1),
    (2, 'Out of stock', 'OOS', 1, NULL, -1, 0, 2, 320, 2, NULL, 1),
    (3, 'Price check', 'Prices', 1, 'Shelf prices of our products', 4, 0, 3, 320, 3, NULL, 1),
    (4, 'Store checklist', 'Checklist', 2, 'Once a month', -1, 2, 4, 320, 20, NULL, 1),
    (5, 'Shelf photo', 'Photo', 1, 'Take a photo of the beverages shelf', 4, 0, 5, 8512, 7, NULL, 1),
    (6, 'Coaching visit', 'Coaching', 3, 'For the supervisor', -1, 0, 6, 360, 20, NULL, 1),
    (7, 'Store checklist (short)', 'Checklist S', 2, 'Alternative to the full checklist', -1, 0, 7, 320, 20, NULL, 1),
    (8, 'Shelf facings', 'Facings', 1, 'Facings counted on the shelf photo', -1, 0, 8, 8512, 9, NULL, 1);
-- Sequence: the visits alternate between the full and the short checklist.
INSERT INTO [_SequenceDetails] ([SequenceID], [QuestionnaireID], [Position]) VALUES (1, 4, 1), (1, 7, 2);
-- SourceType 0 = product (SourceID = product). Each questionnaire has one root group (no
-- QuestionnaireGroupID); the questions hang on the leaf groups under it. The Shelf category's
-- questionnaires are filled together as a pack: their groups and questions that share a
-- MatchingCode (root SHELF, leaves BEV/SNK, questions P<product>) stand in one row.
INSERT INTO [_QuestionnaireGroups] ([ID], [QuestionnaireID], [Name], [Position], [PropertiesMask], [QuestionnaireGroupID], [SourceID], [SourceType], [MatchingCode]) VALUES
    (11, 1, 'Shelf check', 1, 0, NULL, NULL, NULL, 'SHELF'),
    (13, 2, 'Out of stock', 1, 0, NULL, NULL, NULL, 'SHELF'),
    (14, 3, 'Price check', 1, 0, NULL, NULL, NULL, 'SHELF'),
    (15, 5, 'Shelf photo', 1, 0, NULL, NULL, NULL, 'SHELF'),
    (12, 4, 'Store checklist', 1, 0, NULL, NULL, NULL, NULL),
    (1, 1, 'Beverages shelf', 1, 0, 11, 1, 0, 'BEV'),
    (2, 1, 'Snacks shelf', 2, 0, 11, 2, 0, 'SNK'),
    (3, 2, 'Beverages shelf', 1, 0, 13, NULL, NULL, 'BEV'),
    (4, 3, 'Beverages shelf', 1, 0, 14, NULL, NULL, 'BEV'),
    (16, 3, 'Snacks shelf', 2, 0, 14, NULL, NULL, 'SNK'),
    (5, 4, 'Outside', 1, 0, 12, NULL, NULL, NULL),
    (6, 4, 'Inside', 2, 0, 12, NULL, NULL, NULL),
    (7, 6, 'Coaching', 1, 0, NULL, NULL, NULL, NULL),
    (8, 5, 'Beverages shelf photo', 1, 0, 15, 1, 0, 'BEV'),
    (9, 7, 'Store', 1, 0, NULL, NULL, NULL, NULL),
    (10, 4, 'Cold drinks fridge', 3, 0, 12, NULL, NULL, NULL),
    (17, 8, 'Shelf facings', 1, 0, NULL, NULL, NULL, NULL),
    (18, 8, 'Beverages shelf facings', 1, 0, 17, NULL, NULL, NULL);
INSERT INTO [_QuestionnaireGroupImageLinks] ([QuestionnaireGroupID], [ImageLink]) VALUES (1, 'images/beverages-shelf.jpg');
INSERT INTO [_Questions] ([ID], [Name], [ShortName], [AnswerClassID], [SourceID], [SourceType], [StatusMask], [MatchingCode]) VALUES
    (1, 'Sparkling water on the shelf?', 'Water listed', 1, 1, 0, 1, 'P1'),
    (2, 'Orange juice on the shelf?', 'Juice listed', 1, 2, 0, 1, 'P2'),
    (3, 'Cola cans on the shelf?', 'Cola listed', 1, 3, 0, 1, 'P3'),
    (4, 'Crackers on the shelf?', 'Crackers listed', 1, 4, 0, 1, 'P4'),
    (5, 'Biscuits on the shelf?', 'Biscuits listed', 1, 5, 0, 1, 'P5'),
    (6, 'Facings of sparkling water', 'Water facings', 2, 1, 0, 1, NULL),
    (7, 'Water out of stock?', 'Water OOS', 1, 1, 0, 1, 'P1'),
    (8, 'Cola out of stock?', 'Cola OOS', 1, 3, 0, 1, 'P3'),
    (9, 'Shelf price of the water', 'Water price', 3, 1, 0, 1, 'P1'),
    (10, 'Shelf price of the crackers', 'Crackers price', 3, 4, 0, 1, 'P4'),
    (11, 'Shop sign visible from the street?', 'Sign', 1, NULL, NULL, 1, NULL),
    (12, 'Where are our beverages?', 'Beverages position', 5, NULL, NULL, 1, NULL),
    (13, 'Which materials are up?', 'Materials', 6, NULL, NULL, 1, NULL),
    (14, 'Date of the last shelf reset', 'Shelf reset', 7, NULL, NULL, 1, NULL),
    (15, 'Remarks', 'Remarks', 8, NULL, NULL, 1, NULL),
    (16, 'Fridge temperature (C)', 'Fridge temp', 3, NULL, NULL, 1, NULL),
    (17, 'Was the agent on time?', 'On time', 1, NULL, NULL, 1, NULL),
    (18, 'Number of products presented', 'Presented', 2, NULL, NULL, 1, NULL),
    (19, 'Water recognised on the photo', 'IR water', 9, 1, 0, 1, 'IRP1'),
    (20, 'Cola recognised on the photo', 'IR cola', 9, 3, 0, 1, 'IRP3'),
    (21, 'Water missing on the photo', 'IR water OOS', 10, 1, 0, 1, 'IRO1'),
    (22, 'Share of shelf of our brand (%)', 'IR share', 11, NULL, NULL, 1, 'IRS'),
    (23, 'Scan the shelf label', 'Label', 12, NULL, NULL, 1, NULL),
    (24, 'Rival water on the shelf?', 'Rival listed', 1, 10, 0, 1, 'P10'),
    (25, 'Water facings on the photo', 'IR water facings', 2, 1, 0, 1, 'IRF1'),
    (26, 'Cola facings on the photo', 'IR cola facings', 2, 3, 0, 1, 'IRF3');
INSERT INTO [_QuestionnaireGroupQuestionLks] ([ID], [QuestionnaireID], [QuestionnaireGroupID], [QuestionID], [Position]) VALUES
    (1, 1, 1, 1, 1), (2, 1, 1, 2, 2), (3, 1, 1, 3, 3), (4, 1, 1, 6, 4), (25, 1, 1, 24, 5),
    (5, 1, 2, 4, 1), (6, 1, 2, 5, 2),
    (7, 2, 3, 7, 1), (8, 2, 3, 8, 2),
    (9, 3, 4, 9, 1), (10, 3, 16, 10, 1),
    (11, 4, 5, 11, 1), (12, 4, 6, 12, 1), (13, 4, 6, 13, 2), (14, 4, 6, 14, 3), (15, 4, 6, 15, 4), (16, 4, 10, 16, 1), (24, 4, 6, 23, 5),
    (17, 6, 7, 17, 1), (18, 6, 7, 18, 2),
    (19, 5, 8, 19, 1), (20, 5, 8, 20, 2), (21, 5, 8, 21, 3), (22, 5, 8, 22, 4),
    (23, 7, 9, 11, 1),
    (26, 8, 18, 25, 1), (27, 8, 18, 26, 2);

-- Earlier results: the agent's last shelf check at Corner Market, Nina's at Lowmere Cafe.
-- Response holds the answer's ID for choice questions, the number for numeric ones (real
-- numbers times 100).
INSERT INTO [_QuestionnaireResults] ([ID], [QuestionnaireID], [CustomerID], [EmployeeID], [VisitID], [ResultDate], [Details]) VALUES
    (1, 1, 101, 1, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+30 minutes'), 6),
    (2, 1, 103, 2, NULL, datetime('now', 'localtime', 'start of day', '-40 days', '+15 hours'), 5),
    (3, 4, 101, 1, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+35 minutes'), 3),
    (4, 2, 101, 1, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+36 minutes'), 2),
    (5, 3, 101, 1, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+37 minutes'), 2);
INSERT INTO [_GroupResults] ([ID], [QuestionnaireResultID], [QuestionnaireGroupID], [Pictures], [Delete]) VALUES
    (1, 1, 1, 0, 0), (2, 1, 2, 0, 0), (3, 2, 1, 0, 0), (4, 3, 5, 0, 0), (5, 3, 6, 0, 0), (6, 4, 3, 0, 0), (7, 5, 4, 0, 0), (8, 5, 16, 0, 0);
INSERT INTO [_QuestionResults] ([ID], [QuestionnaireResultID], [QuestionnaireGroupID], [QuestionID], [Response], [BigResponse], [IR], [Delete]) VALUES
    (1, 1, 1, 1, '1', NULL, 0, 0), (2, 1, 1, 2, '1', NULL, 0, 0), (3, 1, 1, 3, '2', NULL, 0, 0), (4, 1, 1, 6, '4', NULL, 0, 0),
    (5, 1, 2, 4, '1', NULL, 0, 0), (6, 1, 2, 5, '1', NULL, 0, 0),
    (7, 2, 1, 1, '1', NULL, 0, 0), (8, 2, 1, 2, '2', NULL, 0, 0), (9, 2, 1, 3, '1', NULL, 0, 0), (10, 2, 1, 6, '2', NULL, 0, 0), (11, 2, 2, 4, '2', NULL, 0, 0),
    (12, 3, 5, 11, '1', NULL, 0, 0), (13, 3, 6, 12, '5', NULL, 0, 0), (14, 3, 6, 15, 'Shelf was moved next to the till; the owner wants a secon...', NULL, 0, 0),
    (15, 4, 3, 7, '1', NULL, 0, 0), (16, 4, 3, 8, '2', NULL, 0, 0),
    (17, 5, 4, 9, '59', NULL, 0, 0), (18, 5, 16, 10, '169', NULL, 0, 0),
    -- a check question keeps one row per checked answer (poster, display stand)
    (19, 3, 6, 13, '8', NULL, 0, 0), (20, 3, 6, 13, '10', NULL, 0, 0);
-- A long text answer keeps 57 characters and '...' in Response and the whole text here.
INSERT INTO [_QuestionResultDetails] ([QuestionResultID], [Response]) VALUES (14, 'Shelf was moved next to the till; the owner wants a second display.');

-- ---------------------------------------------------------------- product info (packs, QR collection)
INSERT INTO [_QProductInfo] ([ID], [Name], [AnswerClassID], [Position], [StatusMask]) VALUES
    (1, 'Shelf price', 3, 1, 1),
    (2, 'Facings', 2, 2, 1),
    (3, 'Best before', 7, 3, 1),
    (4, 'Pack label code', 12, 4, 1);
-- Assortment 3 (Type 0) tells which products get which product-info questions; PropertiesMask
-- 1 keep the last answers, 2 mandatory.
INSERT INTO [_ProductAssortments] ([AssortmentID], [CustomerExpressionID], [ProductID], [Type], [EndDate]) VALUES
    (3, -1, 1, 0, datetime('now', 'localtime', 'start of day', '+90 days')),
    (3, -1, 2, 0, datetime('now', 'localtime', 'start of day', '+90 days')),
    (3, -1, 4, 0, datetime('now', 'localtime', 'start of day', '+90 days')),
    (3, -1, 7, 0, datetime('now', 'localtime', 'start of day', '+90 days'));
INSERT INTO [_AssortmentsProductInfoLinks] ([AssortmentID], [ProductInfoID], [PropertiesMask]) VALUES
    (3, 1, 1), (3, 2, 2), (3, 3, 0), (3, 4, 0);
INSERT INTO [_ProductInfoResults] ([ID], [ProductInfoID], [CustomerID], [EmployeeID], [VisitID], [ResultDate], [Details]) VALUES
    (1, 1, 101, 1, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+38 minutes'), 2),
    (2, 2, 101, 1, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+38 minutes'), 2);
-- Response holds real numbers times 100, as for the questionnaire results.
INSERT INTO [_ProductResults] ([ID], [ProductInfoResultID], [ProductID], [Response], [Delete]) VALUES
    (1, 1, 1, '59', 0), (2, 1, 4, '149', 0),
    (3, 2, 1, '4', 0), (4, 2, 4, '2', 0);
INSERT INTO [_ProductResultDetails] ([ProductResultID], [Position], [Response], [Delete]) VALUES
    (1, 1, '0.59', 0), (2, 1, '1.49', 0);

-- ---------------------------------------------------------------- KPIs
-- Numerator/Denominator: sum, avg, count over the formula items, "qcount" or a number.
-- Formula items: SourceType 0 = product SourceID, 255 = question SourceID.
INSERT INTO [_KPIs] ([ID], [Code], [Name], [Type], [Target], [Bonus], [QuestionnaireClassID], [Numerator], [Denominator]) VALUES
    (1, 'LISTED', 'Products on the shelf', 0, 0.9, 20, 1, 'sum', 'count'),
    (2, 'FACE', 'Water facings', 1, 4, 10, 1, 'sum', '1'),
    (3, 'PRICE', 'Average shelf price', 2, 1.0, NULL, 3, 'avg', '1');
INSERT INTO [_KPIFormulaItems] ([KPIID], [SourceType], [SourceID], [GroupSourceType], [GroupSourceID], [NumeratorItem]) VALUES
    (1, 255, 1, NULL, NULL, 1), (1, 255, 2, NULL, NULL, 1), (1, 255, 3, NULL, NULL, 1), (1, 255, 4, NULL, NULL, 1), (1, 255, 5, NULL, NULL, 1),
    (1, 255, 1, NULL, NULL, 0), (1, 255, 2, NULL, NULL, 0), (1, 255, 3, NULL, NULL, 0), (1, 255, 4, NULL, NULL, 0), (1, 255, 5, NULL, NULL, 0),
    (2, 255, 6, NULL, NULL, 1),
    (3, 255, 9, NULL, NULL, 1), (3, 255, 10, NULL, NULL, 1);
INSERT INTO [_Objectives] ([ID], [KPIID], [StartDate], [EndDate], [Target], [Bonus]) VALUES
    (1, 1, datetime('now', 'localtime', 'start of month'), datetime('now', 'localtime', 'start of month', '+1 month', '-1 day'), 0.95, 25);
INSERT INTO [_ObjectiveDetails] ([ObjectiveID], [CustomerID], [Target], [Bonus]) VALUES
    (1, 101, 1.0, 30), (1, 102, 0.8, 15);

-- ---------------------------------------------------------------- image recognition
-- Product bit attribute 10 marks the products the recognition model knows.
INSERT INTO [_VisitIRQuestionnaireLinks] ([VisitID], [QuestionnaireID], [PictureNo], [Delete]) VALUES (1, 5, 1, 0);
INSERT INTO [_VisitIRPictureResults] ([VisitID], [PictureNo], [Result], [Delete]) VALUES
    (1, 1, '{"products":[{"id":1,"facings":4},{"id":3,"facings":2},{"id":10,"facings":3}],"shelves":3}', 0);
INSERT INTO [_VisitIRScenes] ([VisitID], [PictureNo], [LineNo], [ColumnNo], [Delete]) VALUES (1, 1, 1, 1, 0);

-- ---------------------------------------------------------------- surveys
-- PropertiesMask (SurveyOperations): 1 stock, 2 packaging, 4 price, 8 general questions.
-- AnswerType: 1 check box, 2 integer, 3 decimal, 4 text, 5 list.
INSERT INTO [_SurveyCategories] ([ID], [Name]) VALUES (1, 'Competition'), (2, 'Shop');
INSERT INTO [_Surveys] ([ID], [Name], [CustomerExpressionID], [ProductExpressionID], [EndDate], [Mandatory], [PropertiesMask]) VALUES
    (1, 'Beverage stock and prices', 1, 2, datetime('now', 'localtime', 'start of day', '+60 days'), 1, 5),
    (2, 'Crates at the shop', -1, -1, datetime('now', 'localtime', 'start of day', '+60 days'), 0, 2),
    (3, 'Competition questions', 4, -1, datetime('now', 'localtime', 'start of day', '+30 days'), 0, 8);
INSERT INTO [_SurveyQuestions] ([ID], [CategoryID], [Text], [AnswerType]) VALUES
    (1, 1, 'Does a competitor have a promotion now?', 1),
    (2, 1, 'How many rival brands are on the shelf?', 2),
    (3, 1, 'Lowest rival water price', 3),
    (4, 2, 'What would the owner like to see?', 4),
    (5, 2, 'Opening hours', 5);
INSERT INTO [_SurveyAnswers] ([ID], [QuestionID], [Answer]) VALUES
    (1, 5, 'Mornings only'), (2, 5, 'Whole day'), (3, 5, 'Whole day, Sundays too');
INSERT INTO [_SurveyQuestionLinks] ([SurveyID], [QuestionID]) VALUES (3, 1), (3, 2), (3, 3), (3, 4), (3, 5);
-- Answers as the app writes them (SurveyQuestionInfo.FormatValueToDB): check box '1'/'0', numbers,
-- decimals times 100, list answers by their _SurveyAnswers ID.
INSERT INTO [_GeneralSurvey] ([VisitID], [QuestionID], [Answer]) VALUES (1, 1, '1'), (1, 2, '3'), (1, 5, '2');
INSERT INTO [_StockSurvey] ([VisitID], [ProductID], [Quantity]) VALUES (1, 1, 12), (1, 2, 6), (1, 3, 10);
INSERT INTO [_PriceSurvey] ([VisitID], [ProductID], [Price]) VALUES (1, 1, 0.59), (1, 3, 0.79);
INSERT INTO [_PackagingSurvey] ([VisitID], [ProductID], [Quantity]) VALUES (1, 8, 6);
INSERT INTO [_PackagingControl] ([ID], [CustomerID], [ProductID], [Quantity], [MaxQuantity]) VALUES
    (1, 101, 8, 6, 10), (2, 102, 8, 12, 10);

-- ---------------------------------------------------------------- pictures
-- Tags offered for pictures: Category 1 visit, 2 questionnaire, 3 image recognition.
INSERT INTO [_ImageTags] ([ID], [Name], [Category], [StatusMask]) VALUES
    (1, 'Shop front', 1, 1), (2, 'Shelf', 1, 1), (3, 'Promotion material', 1, 1),
    (4, 'Before', 2, 1), (5, 'After', 2, 1),
    (6, 'Beverages shelf', 3, 1), (7, 'Fridge', 3, 1);
-- Thumbnails (SourceType 1 picture of the product / customer; customer lists that go by the
-- picture attribute's type look for 5, integer): 16x16 PNG images.
INSERT INTO [_ProductThumbnails] ([SourceType], [SourceID], [Image], [UpdateDate]) VALUES
    (1, 1, X'89504E470D0A1A0A0000000D4948445200000010000000100802000000909168360000001649444154789C63D0A8B843126218D530AA61F86A0000511B7C106C175A0D0000000049454E44AE426082', datetime('now', 'localtime', 'start of day', '-30 days')),
    (1, 5, X'89504E470D0A1A0A0000000D4948445200000010000000100802000000909168360000001649444154789C639816A541126218D530AA61F86A00004A331810DE85CDE90000000049454E44AE426082', datetime('now', 'localtime', 'start of day', '-30 days'));
INSERT INTO [_CustomerThumbnails] ([SourceType], [SourceID], [Image], [UpdateDate]) VALUES
    (1, 101, X'89504E470D0A1A0A0000000D4948445200000010000000100802000000909168360000001649444154789C63D0581040126218D530AA61F86A0000B42418109FE497BE0000000049454E44AE426082', datetime('now', 'localtime', 'start of day', '-30 days')),
    (5, 101, X'89504E470D0A1A0A0000000D4948445200000010000000100802000000909168360000001649444154789C63D0581040126218D530AA61F86A0000B42418109FE497BE0000000049454E44AE426082', datetime('now', 'localtime', 'start of day', '-30 days'));

-- ---------------------------------------------------------------- campaigns
-- Campaigns reach the customers listed in _CampaignCustomerLinks; their details name products.
INSERT INTO [_CampaignTypes] ([ID], [Name], [LinkID]) VALUES (1, 'Trade marketing', 'TM'), (2, 'Launch', 'LN');
INSERT INTO [_CampaignDetailTypes] ([ID], [Name], [LinkID]) VALUES (1, 'Display', 'DSP'), (2, 'Tasting', 'TST'), (3, 'Leaflet', 'LFT');
INSERT INTO [_Campaigns] ([ID], [Code], [LinkID], [CampaignTypeID], [StartDate], [EndDate]) VALUES
    (1, 'SPRING-WATER', 'C-001', 1, datetime('now', 'localtime', 'start of day', '-10 days'), datetime('now', 'localtime', 'start of day', '+50 days')),
    -- ends on this month's last day: listed under this month alone
    (2, 'CAPSULE-LAUNCH', 'C-002', 2, datetime('now', 'localtime', 'start of day', '-2 days'), datetime('now', 'localtime', 'start of month', '+1 month', '-1 day')),
    -- ended before this month began: listed under no month
    (3, 'WINTER-PROMO', 'C-003', 1, datetime('now', 'localtime', 'start of day', '-70 days'), datetime('now', 'localtime', 'start of day', '-40 days'));
INSERT INTO [_CampaignDetails] ([ID], [CampaignID], [CampaignDetailTypeID], [Description], [LinkID]) VALUES
    (1, 1, 1, 'Water display at the entrance', 'CD-1'),
    (2, 1, 3, 'Leaflets at the till', 'CD-2'),
    (3, 2, 2, 'Capsule tasting on Saturday', 'CD-3');
INSERT INTO [_CampaignDetailProductLinks] ([CampaignDetailID], [ProductID]) VALUES (1, 1), (2, 1), (2, 2), (3, 7);
INSERT INTO [_CampaignCustomerLinks] ([CampaignID], [CustomerID], [StartDate]) VALUES
    (1, 101, datetime('now', 'localtime', 'start of day', '-10 days')),
    (1, 102, datetime('now', 'localtime', 'start of day', '-10 days')),
    (1, 104, datetime('now', 'localtime', 'start of day', '-5 days')),
    (2, 103, datetime('now', 'localtime', 'start of day', '-2 days')),
    (2, 105, datetime('now', 'localtime', 'start of day', '-2 days')),
    (3, 101, datetime('now', 'localtime', 'start of day', '-70 days'));

-- ---------------------------------------------------------------- offers
-- Status 5 = sent and waiting for the customer's answer (the active offers); 13 and 20 are the
-- answers the agent can record.
INSERT INTO [_OfferStatuses] ([ID], [Name]) VALUES (1, 'Draft'), (5, 'Sent to the customer'), (13, 'Accepted'), (20, 'Rejected'), (25, 'Expired');
-- Option 0 is the free text the agent types (the feedback screens start a line's answer there).
INSERT INTO [_OfferFeedbackOptions] ([ID], [Name], [PropertiesMask], [StatusMask]) VALUES
    (0, 'Other', 3, 1), (1, 'Price too high', 1, 1), (2, 'Price fine', 1, 1), (3, 'Delivery too late', 2, 1), (4, 'Delivery fine', 2, 1);
INSERT INTO [_Offers] ([ID], [CustomerID], [ContactID], [OfferDate], [RequestedOn], [ChangedOn], [ExpirationDate], [Value], [VATValue], [Comment], [Feedback], [OfferStatusID], [CreatedBy], [Details]) VALUES
    (1, 101, 1, datetime('now', 'localtime', 'start of day', '-5 days'), datetime('now', 'localtime', 'start of day', '-6 days'), NULL,
        datetime('now', 'localtime', 'start of day', '+25 days'), 149.00, 32.78, 'Capsules for the new coffee corner', NULL, 5, 'Mara Kest', 2),
    (2, 102, 3, datetime('now', 'localtime', 'start of day', '-20 days'), datetime('now', 'localtime', 'start of day', '-21 days'), datetime('now', 'localtime', 'start of day', '-3 days'),
        datetime('now', 'localtime', 'start of day', '+10 days'), 57.60, 5.76, 'Juice for the summer', 'Wants a lower price', 5, 'Mara Kest', 1);
INSERT INTO [_OfferDetails] ([ID], [OfferID], [LineNo], [ProductID], [MeasureUnitID], [Quantity], [BasicMeasureUnitID], [BasicQuantity], [CurrencyID], [CurrencyPrice], [CurrencyEntryPrice],
    [Price], [EntryPrice], [VAT], [Discount], [Value], [VATValue], [DeliveryDays], [Accepted], [Comment], [PriceFeedback], [PriceFeedbackID], [DeliveryFeedback], [DeliveryFeedbackID]) VALUES
    (1, 1, 1, 7, 1, 10, 1, 10, 1, 13.50, 10.00, 13.50, 10.00, 0.22, 0.09, 135.00, 29.70, 3, 0, NULL, NULL, NULL, NULL, NULL),
    (2, 1, 2, 9, 1, 1, 1, 1, 1, 14.00, 0, 14.00, 0, 0.22, 0, 14.00, 3.08, 5, 0, 'Display stand for the capsules', NULL, NULL, NULL, NULL),
    (3, 2, 1, 2, 2, 4, 1, 48, 1, 1.20, 0.85, 1.20, 0.85, 0.10, 0, 57.60, 5.76, 2, 0, NULL, 'Too high', 1, 'Fine', 4);
INSERT INTO [_OfferFeedbacks] ([OfferID], [VisitID], [Feedback], [FeedbackBy], [FeedbackDate]) VALUES
    (2, 2, 'Wants a lower price', 'Tom Reyes', datetime('now', 'localtime', 'start of day', '-3 days', '+11 hours'));
INSERT INTO [_OfferDetailFeedbacks] ([OfferDetailID], [VisitID], [PriceFeedback], [PriceFeedbackID], [DeliveryFeedback], [DeliveryFeedbackID], [FeedbackBy], [FeedbackDate]) VALUES
    (3, 2, 'Too high', 1, 'Fine', 4, 'Tom Reyes', datetime('now', 'localtime', 'start of day', '-3 days', '+11 hours'));

-- ---------------------------------------------------------------- presentations (multimedia documents)
-- PropertiesMask 1 = must be shown during the visit. A presentation without customer and group
-- is offered outside visits. The server sends {ServerUrl} as its own address: it serves the files
-- of the data folder's documents/.
INSERT INTO [_Documents] ([ID], [Name], [DocumentLink], [PropertiesMask]) VALUES
    (1, 'Price list', '{ServerUrl}documents/pricelist.pdf', 0),
    (2, 'Water promotion', '{ServerUrl}documents/water-promotion.pdf', 1),
    (3, 'Capsule machine video', '{ServerUrl}documents/capsules.avi', 0);
INSERT INTO [_Presentations] ([ID], [CustomerID], [CustomerExpressionID], [EndDate]) VALUES
    (1, NULL, NULL, datetime('now', 'localtime', 'start of day', '+90 days')),
    (2, NULL, 4, datetime('now', 'localtime', 'start of day', '+60 days')),
    (3, 103, NULL, datetime('now', 'localtime', 'start of day', '+30 days'));
INSERT INTO [_PresentationDocumentLinks] ([PresentationID], [DocumentID]) VALUES (1, 1), (2, 2), (2, 1), (3, 3);
-- Document filters (five levels, e.g. kind and brand).
INSERT INTO [_DocumentFilter1Items] ([ID], [Name], [AttributeID], [LevelNo]) VALUES (1, 'Price lists', 0, 1), (2, 'Promotions', 0, 1), (3, 'Videos', 0, 1);
INSERT INTO [_DocumentFilter1ItemLinks] ([DocumentID], [Filter1ItemID]) VALUES (1, 1), (2, 2), (3, 3);
INSERT INTO [_DocumentFilter2Items] ([ID], [Name], [AttributeID], [LevelNo]) VALUES (1, 'Own brand', 11, 1), (2, 'Partner brand', 11, 1);
INSERT INTO [_DocumentFilter2ItemLinks] ([DocumentID], [Filter2ItemID]) VALUES (1, 1), (2, 1), (3, 2);
